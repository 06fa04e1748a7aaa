/*
 * Base for probe identifiers held as an Id from n0 to n35, with Invalid as the fallback for
 * anything out of range. Values come from integers 0–35 or from the characters 0–9, A–Z and a–z,
 * the letters mapping to 10–35 in either case. Ordering, equality and hashing all go through
 * value_int, which maps Invalid to int.MaxValue, so Invalid sorts after every valid id. CompareTo
 * accepts only the same runtime type, an Id, an int, a uint or decimal text, and throws for
 * anything else. Comparing a ProbeClass with a ProbeVersion therefore throws in the operators,
 * while Equals turns that into false.
 */
using System;

namespace ProbeSpecs
{
    public abstract class ProbeNumbering
    {
        private Id _id = Id.Invalid;

        public enum Id
        {
            n0 = 0, n1, n2, n3, n4, n5, n6, n7, n8, n9,
            n10, n11, n12, n13, n14, n15, n16, n17, n18, n19,
            n20, n21, n22, n23, n24, n25, n26, n27, n28, n29,
            /// <summary>
            /// Invalid has the enum value 36, one past n35.
            /// </summary>
            n30, n31, n32, n33, n34, n35, Invalid
        }

        public ProbeNumbering(uint id_)
        {
            // For a uint the lower bound always holds, so only values above 35 fall to Invalid.
            if ((id_ >= 0) && (id_ <= 35)) { _id = (ProbeNumbering.Id)id_; }
            else { _id = ProbeNumbering.Id.Invalid; }
        }

        public ProbeNumbering(int id_)
        {
            if ((id_ >= 0) && (id_ <= 35)) { _id = (ProbeNumbering.Id)id_; }
            else { _id = ProbeNumbering.Id.Invalid; }
        }

        // NOTE: 0...9, A...Z and a...z are allowed only!
        public ProbeNumbering(char id_)
        {
            // check for "0" - "9"
            if ((48 <= id_) && (57 >= id_))
            {
                _id = (ProbeNumbering.Id)(id_ - 48);
            }
            // check for "A" - "Z"
            else if ((65 <= id_) && (90 >= id_))
            {
                // Uppercase letters start at 10, so 'C' gives 67 − 65 + 10 = 12.
                _id = (ProbeNumbering.Id)(id_ - 65 + 10);
            }
            // "a" - "z"
            else if ((97 <= id_) && (122 >= id_))
            {
                // Lowercase letters map to the same ids as uppercase, so 'c' also gives 12.
                _id = (ProbeNumbering.Id)(id_ - 97 + 10);
            }
            else { _id = ProbeNumbering.Id.Invalid; }
        }

        public ProbeNumbering(ProbeNumbering.Id id_)
        {
            _id = id_;
        }

        public ProbeNumbering(ProbeNumbering original)
        {
            this._id = original._id;
        }

        public static bool operator <(ProbeNumbering v1, ProbeNumbering v2)
        {
            bool result = false;
            // A null left operand makes every relational operator false. A null right operand
            // gives CompareTo a result of 1, so x > null is true and x < null is false.
            if (v1 != null)
            {
                result = (v1.CompareTo(v2) < 0);
            }
            return result;
        }

        public static bool operator <=(ProbeNumbering v1, ProbeNumbering v2)
        {
            bool result = false;
            if (v1 != null)
            {
                result = (v1.CompareTo(v2) <= 0);
            }
            return result;
        }

        public static bool operator >(ProbeNumbering v1, ProbeNumbering v2)
        {
            bool result = false;
            if (v1 != null)
            {
                result = (v1.CompareTo(v2) > 0);
            }
            return result;
        }

        public static bool operator >=(ProbeNumbering v1, ProbeNumbering v2)
        {
            bool result = false;
            if (v1 != null)
            {
                result = (v1.CompareTo(v2) >= 0);
            }
            return result;
        }

        public static bool operator ==(ProbeNumbering v1, ProbeNumbering v2)
        {
            bool result;

            // The casts to object skip this overloaded operator and test the references directly,
            // which avoids infinite recursion.
            if ((object)v1 == null && (object)v2 == null)
            {
                result = true;
            }
            else if ((object)v1 == null || (object)v2 == null)
            {
                result = false;
            }
            else
            {
                result = (v1.CompareTo(v2) == 0);
            }

            return result;
        }

        public static bool operator !=(ProbeNumbering v1, ProbeNumbering v2)
        {
            bool result;

            if ((object)v1 == null && (object)v2 == null)
            {
                result = false;
            }
            else if ((object)v1 == null || (object)v2 == null)
            {
                result = true;
            }
            else
            {
                result = (v1.CompareTo(v2) != 0);
            }

            return result;
        }

        public override bool Equals(Object obj)
        {
            // Equals returns false when obj is of a type CompareTo cannot handle.
            try
            {
                // Unsupported argument types throw inside CompareTo, and the catch turns that into
                // false.
                return (this.CompareTo(obj) == 0);
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            // Consistent with Equals, since equal values share value_int; every Invalid instance
            // hashes to int.MaxValue.
            return this.value_int;
        }

        public int CompareTo(Object obj)
        {
            int result;

            if (obj == null)
            {
                result = 1;
            }
            else
            {
                int to_comp_with = -1;
                Boolean comp_with_assigned = false;
                Type type = obj.GetType();

                // The runtime type must match exactly, so a ProbeClass and a ProbeVersion holding
                // the same number are not comparable.
                if (type == (this.GetType()))
                {
                    to_comp_with = (obj as ProbeNumbering).value_int;
                    comp_with_assigned = true;
                }
                else if (type == (typeof(ProbeNumbering.Id)))
                {
                    // An Id argument is compared by its raw enum number, so Id.Invalid counts as
                    // 36 here, while an Invalid instance counts as int.MaxValue.
                    to_comp_with = (int)(ProbeNumbering.Id)obj;
                    comp_with_assigned = true;
                }
                else if (type == (typeof(string)))
                {
                    // Text is read only as a decimal number, so "12" works but a letter such as
                    // "C" leaves the value unassigned and reaches the throw.
                    if (Int32.TryParse((string)obj, out to_comp_with)) { comp_with_assigned = true; }
                }
                else if (type == (typeof(int)))
                {
                    to_comp_with = (int)obj;
                    comp_with_assigned = true;
                }
                else if (type == (typeof(uint)))
                {
                    to_comp_with = (int)(uint)obj;
                    comp_with_assigned = true;
                }

                if (!comp_with_assigned)
                    throw new Exception("Don't know how to compare with this type");

                if (this.value_int > to_comp_with)
                {
                    result = 1;
                }
                else if (this.value_int == to_comp_with)
                {
                    result = 0;
                }
                else
                {
                    result = -1;
                }
            }

            return result;
        }

        public override string ToString()
        {
            string result;
            if (_id == ProbeNumbering.Id.Invalid)
            {
                result = "?";
            }
            else
            {
                // Valid ids print in decimal, so n12 gives "12" rather than the letter that
                // value_char returns.
                result = this.value_int.ToString();
            }
            return result;
        }

        // public getter for id_
        public uint value_uint {
            get
            {
                // Invalid maps to uint.MaxValue, just as value_int maps it to int.MaxValue.
                uint result = uint.MaxValue;
                if (_id != ProbeNumbering.Id.Invalid) {
                    result = (uint) _id;
                }
                return result;
            }
        }

        public int value_int
        {
            get
            {
                int result = int.MaxValue;
                if (_id != ProbeNumbering.Id.Invalid) {
                    result = (int) _id;
                }
                return result;
            }
        }

        public ProbeNumbering.Id value {
            get
            {
                return _id;
            }
        }

        public char value_char
        {
            get {
                // Characters always come back in uppercase, so an id built from 'c' reads back as
                // 'C', and Invalid gives '?'.
                char result = '?';

                if (_id != ProbeNumbering.Id.Invalid) {
                    if (value_uint <= 9) {
                        result = (char)(48 + value_uint);
                    }
                    else if ((_id >= ProbeNumbering.Id.n10) && (_id <= ProbeNumbering.Id.n35))
                    {
                        result = (char)(65 + value_uint - 10);
                    }
                }

                return result;
            }
        }
    }
}
