/*
 * Holds a temperature in Celsius, Kelvin or Fahrenheit. It keeps the value and unit it was built
 * with, plus a converted view that ConvertToUnit recomputes from that original each time.
 * Conversions pass through Celsius: the Kelvin and Fahrenheit helpers first bring the input to
 * Celsius, and ConvertFromCelsius then produces the target. Ordering and equality both rest on
 * CompareTo, which converts a copy of the other temperature to this one's unit. ToString may
 * switch the displayed unit for very small or very large values.
 */
using System;

namespace Physics
{
    public class Temperature : IComparable
    {
        /// <summary>
        /// The declaration order C, K, F matters, because ToString steps through units with -- and
        /// ++.
        /// </summary>
        public enum Unit { C, K, F, Invalid };
        public const double CELSIUS_ZERO_IN_KELVIN = 273.15;
        public const double CELSIUS_ZERO_IN_FAHRENHEIT = 32;
        public double value { get { return _converted_value; } }
        public Unit unit { get { return _converted_unit; } }

        private Unit _original_unit = Unit.Invalid;
        private double _original_value = 0;

        private Unit _converted_unit = Unit.Invalid;
        private double _converted_value = 0;

        /// <summary>
        /// Throws ArgumentException for Invalid or for any number not declared in Unit.
        /// </summary>
        public Temperature(double value, Unit unit)
        {
            if (!UnitIsValid(unit))
                throw new System.ArgumentException("Invalid unit");

            _original_value = value;
            _original_unit = unit;
            _converted_value = value;
            _converted_unit = unit;
        }

        /// <summary>
        /// Rebuilds the copy from the source's original value, then applies the source's converted
        /// unit, so both show the same converted view.
        /// </summary>
        public Temperature(Temperature temperature) : this(temperature._original_value, temperature._original_unit)
        {
            ConvertToUnit(temperature.unit);
        }

        /// <summary>
        /// Always converts from the original, so converting C to F and then to K gives the same
        /// result as converting C to K directly. On failure the converted view resets to the
        /// original.
        /// </summary>
        public bool ConvertToUnit(Unit new_unit)
        {
            bool successful_conversion = false;
            if (Convert(_original_value, _original_unit, new_unit, out _converted_value))
            {
                _converted_unit = new_unit;
                successful_conversion = true;
            }
            else
            {
                _converted_unit = _original_unit;
                _converted_value = _original_value;
            }

            return successful_conversion;
        }

        /// <summary>
        /// Leaves the stored state unchanged. When Convert fails, as for an invalid unit, it
        /// returns 0.
        /// </summary>
        public double GetInUnit(Unit unit)
        {
            double converted;
            Convert(_original_value, _original_unit, unit, out converted);
            return converted;
        }

        /// <summary>
        /// 0 K is below 0.01, so it steps down to C and prints "-273.15 C". 20000 C becomes
        /// 20273.15 K, still above 10000, and then 36032 F, printed as "36032 F".
        /// </summary>
        public override string ToString()
        {
            // Try to minimize number of digits before the point
            // if number is too low, current unit can not represent it
            Unit unit = _converted_unit;
            double conv_value = _converted_value;
            // Each step converts from the converted value and unit, not from the original.
            while (Math.Abs(conv_value) < 0.01 && unit > Unit.C)
            {
                unit--;
                Convert(_converted_value, _converted_unit, unit, out conv_value);
            }

            // if number is too high, current unit can not represent it
            while (Math.Abs(conv_value) > 10000 && unit < Unit.F)
            {
                unit++;
                Convert(_converted_value, _converted_unit, unit, out conv_value);
            }

            return conv_value.ToString("0.##") + " " + unit.ToString();
        }

        /// <summary>
        /// A null argument gives 1, and a non-Temperature argument throws. For example, 0 C against
        /// 32 F converts the copy to 0 C, so the result is 0.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            Temperature temperature = obj as Temperature;
            if (temperature != null)
            {
                Temperature comparable_temp = new Temperature(temperature);
                comparable_temp.ConvertToUnit(this.unit);

                if (this.value < comparable_temp.value)
                    return -1;
                else if (comparable_temp.value == this.value)
                    return 0;
                else
                    return 1;
            }
            else
            {
                throw new System.ArgumentException("Object is not a Temperature");
            }
        }

        /// <summary>
        /// Returns false with result 0 when either unit is Invalid or undeclared.
        /// </summary>
        public static bool Convert(double input, Unit input_unit, Unit output_unit, out double result)
        {
            bool successful_conversion = false;
            result = 0;

            if (UnitIsValid(input_unit) && UnitIsValid(output_unit))
            {
                switch (input_unit)
                {
                    case Unit.C:
                        successful_conversion = ConvertFromCelsius(input, output_unit, out result);
                        break;
                    case Unit.K:
                        successful_conversion = ConvertFromKelvin(input, output_unit, out result);
                        break;
                    case Unit.F:
                        successful_conversion = ConvertFromFahrenheit(input, output_unit, out result);
                        break;
                    default:
                        break;
                }

                successful_conversion = true;
            }

            return successful_conversion;
        }

        /// <summary>
        /// For example, 212 F becomes (212 − 32) / 1.8 = 100 C before the target unit is produced.
        /// </summary>
        private static bool ConvertFromFahrenheit(double value_fahrenheit, Unit output_unit, out double result)
        {
            return ConvertFromCelsius((value_fahrenheit - Temperature.CELSIUS_ZERO_IN_FAHRENHEIT) / 1.8, output_unit, out result);
        }

        /// <summary>
        /// A negative Kelvin value returns false with 0 and never reaches ConvertFromCelsius.
        /// </summary>
        private static bool ConvertFromKelvin(double value_kelvin, Unit output_unit, out double result)
        {
            bool success = false;
            result = 0;

            if (value_kelvin >= 0)
                success = ConvertFromCelsius(value_kelvin - Temperature.CELSIUS_ZERO_IN_KELVIN, output_unit, out result);

            return success;
        }

        private static bool ConvertFromCelsius(double value_celsius, Unit output_unit, out double result)
        {
            bool success = false;
            result = 0;

            switch (output_unit)
            {
                case Unit.C:
                    result = value_celsius;
                    success = true;
                    break;
                case Unit.K:
                    result = value_celsius + Temperature.CELSIUS_ZERO_IN_KELVIN;
                    success = true;
                break;
                case Unit.F:
                    result = (value_celsius * 1.8) + Temperature.CELSIUS_ZERO_IN_FAHRENHEIT;
                    success = true;
                break;
                default:
                    break;
            }

            return success;
        }

        /// <summary>
        /// Rejects cast numbers that are not declared, such as (Unit)7, as well as Invalid itself.
        /// </summary>
        public static bool UnitIsValid(Unit unit)
        {
            var values = Enum.GetValues(typeof(Unit));
            bool is_valid = false;

            for (int index=0; !is_valid && index < values.Length; index++)
            {
                if ((int)unit == (int)values.GetValue(index))
                    is_valid = true;
            }

            return is_valid && unit != Unit.Invalid;
        }


        /// <summary>
        /// The left operand must not be null, for this operator and the three below, because
        /// CompareTo is called on it.
        /// </summary>
        public static bool operator <(Temperature v1, Temperature v2)
        {
            return v1.CompareTo(v2) < 0;
        }

        public static bool operator <=(Temperature v1, Temperature v2)
        {
            return v1.CompareTo(v2) <= 0;
        }

        public static bool operator >(Temperature v1, Temperature v2)
        {
            return v1.CompareTo(v2) > 0;
        }

        public static bool operator >=(Temperature v1, Temperature v2)
        {
            return v1.CompareTo(v2) >= 0;
        }

        /// <summary>
        /// A null left side equals only a null right side; otherwise CompareTo is called on the left
        /// operand, so a null right side compares as greater.
        /// </summary>
        public static bool operator ==(Temperature v1, Temperature v2)
        {
            if (ReferenceEquals(v1, null))
                return ReferenceEquals(v2, null);
            return v1.CompareTo(v2) == 0;
        }

        public static bool operator !=(Temperature v1, Temperature v2)
        {
            return !(v1 == v2);
        }

        public override bool Equals(object obj)
        {
            // The type test runs first, so any other object gives false instead of the exception
            // CompareTo would throw.
            return obj is Temperature && this.CompareTo(obj) == 0;
        }

        public override int GetHashCode()
        {
            // Truncates the Kelvin value: 0 C is 273.15 K and hashes to 273, and so does 32 F, so
            // equal temperatures in different units share a hash.
            return (int)GetInUnit(Unit.K);
        }
    }
}
