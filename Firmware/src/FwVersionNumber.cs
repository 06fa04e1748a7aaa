using System;
using System.Linq;
using System.Text;

namespace Firmware
{
    /// <summary>
    /// Class to represent a version number of the form X.XX.XX, where X belongs
    /// to [0,9]; version 1.00.00 is represented as 1.00; 2.01.02 is represented as 2.01.02.
    /// version format: either "%d.%02d" or "%d.%02d.%02d".
    /// </summary>
    public class VersionNumber : ICloneable, IComparable
    {
        private const UInt32 MAX_VALUE_FOR_SUBVERSIONS = 100; // both minor and revision must be lower than this

        private UInt32 _major;
        private UInt32 _minor;
        private UInt32 _revision;
        private Char _suffix = ' ';     // ' ' = no suffix; comparisons ignore it

        public UInt32 major { get { return _major; } }
        public UInt32 minor { get { return _minor; } }
        public UInt32 revision { get { return _revision; } }

        private Char SPLITTER_CHAR = '.';

        #region Constructors

        // major, minor, and revision cannot be negative; type UInt32 is preferred though in order to
        // minimize casting loads; note that minor and revision must also be lower than 100, otherwise
        // an ArgumentOutOfRangeException exception is thrown (both attributes can get a value of 0, though,
        // like in 1.00 or 2.00.00)

        public VersionNumber() : this(0, 0, 0) { }

        public VersionNumber(UInt32 major_, UInt32 minor_, UInt32 revision_, Char suffix_) : this(major_, minor_, revision_) {
            _suffix = suffix_;
        }

        public VersionNumber(UInt32 major_, UInt32 minor_, UInt32 revision_ = 0) {
            if (minor_ >= MAX_VALUE_FOR_SUBVERSIONS) {
                throw new ArgumentOutOfRangeException(string.Format("Minor version should be lower than {0}, was {1}", 
                    MAX_VALUE_FOR_SUBVERSIONS, minor_));
            }
            if (revision_ >= MAX_VALUE_FOR_SUBVERSIONS) {
                throw new ArgumentOutOfRangeException(string.Format("Revision should be lower than {0}, was {1}", 
                    MAX_VALUE_FOR_SUBVERSIONS, revision_));
            }
            _major = major_;
            _minor = minor_;
            _revision = revision_;
        }

        // the version_str have to be a positive number with digits and/or '.' characters; if not, an ArgumentException
        // exception is thrown; eg, a string "001.02" is received; p1 = 1, p2 = 2
        // If the second token is above 100 and there is no third one, its last digit becomes the revision:
        // "001.203" gives p1 = 1, p2 = 20 and p3 = 3

        public VersionNumber(string version_str)
        {
            UInt32 p1 = 0;
            UInt32 p2 = 0;
            UInt32 p3 = 0;
            // This must stay equal to SPLITTER_CHAR, which the validator checks against.
            Char SPLITTER = '.';

            if ( ! IsValidVersionStr(version_str))
                throw new ArgumentException("The string is not a valid version number");

            // RemoveEmptyEntries drops the empty piece after a trailing '.', so "1." parses as
            // 1.00.
            string[] tokens = version_str.Split(new Char[] { SPLITTER }, StringSplitOptions.RemoveEmptyEntries);

            if ((tokens.Length == 0) || (tokens.Length > 3)) {
                throw new ArgumentException(string.Format("Version number must be of the form N.NN[.NN], minor and revision lower than {0}",
                    MAX_VALUE_FOR_SUBVERSIONS));
            }

            if (tokens.Length >= 3) {   // parse last token (revision) if exists
                // Tokens hold only digits after validation, but a very long digit run can still
                // make UInt32.Parse throw OverflowException. Leading zeros are accepted, so "001"
                // gives 1.
                p3 = UInt32.Parse(tokens[2]);
            }
            if (tokens.Length >= 2) {    // parse second token (minor)
                p2 = UInt32.Parse(tokens[1]);
            }
            if (tokens.Length >= 1) {    // parse first token (major)
                p1 = UInt32.Parse(tokens[0]);
            }

            // A second token above 100 with no revision is read as minor plus a one-digit
            // revision, as in "1.203" giving 1.20.03. Exactly 100 is not split and fails the range
            // check below, and "1.1234" becomes 123 and 4 and also fails.
            if ((p2 > MAX_VALUE_FOR_SUBVERSIONS) && (p3 == 0)) {
                p3 += p2 % 10;
                p2 /= 10;
            }
            
            // This repeats the constructor's range rule after the split, so a parsed minor and
            // revision always end up in [0,99].
            if ((p2 >= MAX_VALUE_FOR_SUBVERSIONS) || (p3 >= MAX_VALUE_FOR_SUBVERSIONS)) {
                throw new ArgumentException(string.Format("Version number must be of the form N.NN[.NN], minor and revision lower than {0}",
                    MAX_VALUE_FOR_SUBVERSIONS));
            }

            _major = p1;
            _minor = p2;
            _revision = p3;
        }

        public VersionNumber(VersionNumber fwVersion)
        {
            // No range check is needed, because every constructor keeps minor and revision below
            // 100.
            _major = fwVersion.major;
            _minor = fwVersion.minor;
            _revision = fwVersion.revision;
            _suffix = fwVersion._suffix;
        }
        #endregion

        // returns true if the version string is valid; valid version strings contain only digits and '.' and
        // no consecutive '.'
        private bool IsValidVersionStr(string version_str)
        {
            bool validStr = true;

            if (version_str == String.Empty) {
                validStr = false;
            }
            // version string cannot start with '.'
            else if (version_str.StartsWith(SPLITTER_CHAR.ToString())) {
                validStr = false;
            }
            else {
                // aux is true while the previous character was '.', so a second '.' in a row
                // fails. A trailing '.' is still accepted.
                bool aux = false;
                for (int i = 0; validStr && (i < version_str.Length); i++) {
                    if (version_str[i] == SPLITTER_CHAR) {
                        if (aux) {
                            validStr = false;
                        }
                        else {
                            aux = true;
                        }
                    }
                    else {
                        aux = false;
                        if ((version_str[i] < '0') || (version_str[i] > '9')) {
                            validStr = false;
                        }
                    }
                }
            }
            return validStr;
        }

        /// <summary>
        /// A null left side always gives false. A null right side sorts below any version, because
        /// CompareTo returns 1 for null.
        /// </summary>
        public static bool operator <(VersionNumber v1, VersionNumber v2) {
            bool res = false;

            if (v1 != null)
                res = (v1.CompareTo(v2) < 0);

            return res;
        }

        public static bool operator <=(VersionNumber v1, VersionNumber v2) {
            bool res = false;

            if (v1 != null)
                res = (v1.CompareTo(v2) <= 0);

            return res;
        }

        public static bool operator >(VersionNumber v1, VersionNumber v2) {
            bool res = false;

            if (v1 != null)
                res = (v1.CompareTo(v2) > 0);

            return res;
        }

        public static bool operator >=(VersionNumber v1, VersionNumber v2) {
            bool res = false;

            if (v1 != null)
                res = (v1.CompareTo(v2) >= 0);

            return res;
        }

        public static bool operator ==(VersionNumber v1, VersionNumber v2) {
            bool res;
            // Casting to object avoids calling this operator again on null checks.
            if (((object)v1 == null) && ((object)v2 == null))
                res = true;
            else if (((object)v1 == null) || ((object)v2 == null))
                res = false;
            else
                res = (v1.CompareTo(v2) == 0);

            return res;
        }

        public static bool operator !=(VersionNumber v1, VersionNumber v2) {
            bool res;
            if (((object)v1 == null) && ((object)v2 == null))
                res = false;
            else if (((object)v1 == null) || ((object)v2 == null))
                res = true;
            else
                res = (v1.CompareTo(v2) != 0);

            return res;
        }

        // Compara con otro objeto que deberia ser del mismo tipo.
        // Devuelve -1 si this < obj
        //           0 si this == obj
        //          +1 si this > obj 
        public int CompareTo(object obj)
        {
            int res;

            // Null sorts below every version. Any other non-VersionNumber throws.
            if (obj == null) {
                res = 1;
            }
            else {
                VersionNumber tmp = obj as VersionNumber;
                if (tmp == null)
                    throw new ArgumentException("Object is not a FwVersion");

                // Fields are compared in order: major, then minor, then revision.
                if ((_major > tmp.major) ||
                    ((_major == tmp.major) && (_minor > tmp.minor)) ||
                    ((_major == tmp.major) && (_minor == tmp.minor) && (_revision > tmp.revision))) {
                    res = 1;
                }
                else if ((_major == tmp.major) && (_minor == tmp.minor) && (_revision == tmp.revision)) {
                    res = 0;
                }
                else {
                    res = -1;
                }
            }

            return res;
        }

        public override bool Equals(object obj)
        {
            return (CompareTo(obj) == 0);
        }

        public override int GetHashCode()
        {
            // The fields are packed as major*10000 + minor*100 + revision, so 2.01.02 gives 20102.
            // Equal versions always get equal hashes.
            return (major * 10000 + minor * MAX_VALUE_FOR_SUBVERSIONS + revision).GetHashCode();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(major);
            sb.Append(SPLITTER_CHAR);
            sb.Append(minor.ToString("00"));
            // A zero revision is omitted, so 1.00.00 prints "1.00". The minor part is always
            // padded to two digits, while major is not padded.
            if (revision > 0)
            {
                sb.Append(SPLITTER_CHAR);
                sb.Append(revision.ToString("00"));
            }
            if (_suffix != ' ')
                sb.Append(_suffix);

            return sb.ToString();
        }
        
        public Object Clone()
        {
            // All fields are value types, so the shallow copy shares nothing with the source.
            return MemberwiseClone();
        }
    }
}
