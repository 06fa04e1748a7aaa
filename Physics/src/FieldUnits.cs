/*
 * Maps field-measurement units to display strings, default units and E or H field membership, and
 * converts values between a field's base unit and the other units. Both conversion methods first
 * ask GetFieldByUnit whether a unit's number belongs to the E or the H unit enum. They then hand
 * the value to that class's conversion, which is named for V/m or uT, and pass the result through
 * RoundDecimalsGivenValue. A Units number also serves as the index into _units_str, so the string
 * table must follow those numbers rather than declaration order.
 */
using System;

namespace Physics
{
    public class FieldUnits
    {
        /// <summary>
        /// Explicit numbers move the two power-density percent units to 15 and 16, after the H
        /// units. A_m_H restarts the count at 7, so the members after it run up to G = 14.
        /// </summary>
        public enum Units
        {
            V_m = 0,
            kV_m,
            uW_cm2,
            mW_cm2,
            W_m2,
            A_m,
            E_field_strength_percent,
            E_power_density_percent = 15,
            A_m_H = 7,
            uT,
            nT,
            mT,
            T,
            H_field_strength_percent,
            mG,
            G,
            H_power_density_percent = 16,
            /// No unit: outside _units_str, so GetUnitString gives "Unknown unit" for it.
            Invalid = 17

        };

        /// <summary>
        /// Indexed by Units number, so entry 15 is E_power_density_percent and entry 16 is
        /// H_power_density_percent. "A/m" appears at both 5 and 7, and "%" at both 15 and 16.
        /// </summary>
        private static String[] _units_str = { "V/m",   "kV/m", "uW/cm2", "mW/cm2", "W/m2", "A/m", "%E", "A/m", "uT", "nT", "mT", "T", "%H",  "mG", "G", "%",  "%" };

        /// <summary>
        /// Returns true for every member except the four percent units, and that includes Invalid.
        /// </summary>
        public static bool IsAbsoluteUnit(FieldUnits.Units unit)
        {
            return unit != FieldUnits.Units.E_field_strength_percent  &&  unit != FieldUnits.Units.E_power_density_percent  &&
                   unit != FieldUnits.Units.H_field_strength_percent  &&  unit != FieldUnits.Units.H_power_density_percent;
        }

        /// <summary>
        /// Only five pairs succeed: E with FieldStrength or PowerDensity, and H with FieldStrength,
        /// FluxDensity or PowerDensity. Any other pair returns false with units_out left at V_m;
        /// for example, H with FluxDensity gives uT.
        /// </summary>
        public static bool GetDefaultUnit(EmData.Field field, EmData.Magnitude magnitude, out FieldUnits.Units units_out)
        {
            bool success = false;
            units_out = FieldUnits.Units.V_m;

            if (field == EmData.Field.E)
            {
                if (magnitude == EmData.Magnitude.FieldStrength)
                {
                    units_out = FieldUnits.Units.V_m;
                    success = true;
                }
                else if (magnitude == EmData.Magnitude.PowerDensity)
                {
                    units_out = FieldUnits.Units.uW_cm2;
                    success = true;
                }
            }
            else if (field == EmData.Field.H)
            {
                if (magnitude == EmData.Magnitude.FieldStrength)
                {
                    units_out = FieldUnits.Units.A_m_H;
                    success = true;
                }
                else if (magnitude == EmData.Magnitude.FluxDensity)
                {
                    units_out = FieldUnits.Units.uT;
                    success = true;
                }
                else if (magnitude == EmData.Magnitude.PowerDensity)
                {
                    units_out = FieldUnits.Units.uW_cm2;
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Compares the unit's number with each member of the E unit enum first and the H enum
        /// second, so a number present in both is reported as E. With no match it returns false and
        /// Invalid.
        /// </summary>
        public static bool GetFieldByUnit(Units unit, out EmData.Field result)
        {
            bool success = false;
            result = EmData.Field.Invalid;

            // Try 'E' Units
            var values = Enum.GetValues(typeof(FieldValueE.Units_E));
            for (int index = 0;  !success && index < values.Length;  index++)
            {
                if ((int)unit == (int)values.GetValue(index))
                {
                    result = EmData.Field.E;
                    success = true;
                }
            }

            // Try 'H' Units
            if (!success)
            {
                values = Enum.GetValues(typeof(FieldValueH.Units_H));
                for (int index = 0;  !success && index < values.Length;  index++)
                {
                    if ((int)unit == (int)values.GetValue(index))
                    {
                        result = EmData.Field.H;
                        success = true;
                    }
                }
            }

            return success;
        }

        /// <summary>
        /// Invalid (17) and any cast number outside 0..16 fall through to the default string.
        /// </summary>
        public static String GetUnitString(Units unit)
        {
            String unit_str = "Unknown unit";
            int unit_index = (int)unit;

            if (unit_index >= 0 && unit_index < _units_str.Length)
            {
                unit_str = _units_str[unit_index];
            }

            return unit_str;
        }

        /// <summary>
        /// The comparison ignores case and the first match wins, so "A/m" resolves to A_m, never
        /// A_m_H, and "%" resolves to E_power_density_percent. With no match it returns false and
        /// V_m.
        /// </summary>
        public static bool GetUnitByString(String unit_str, out FieldUnits.Units unit)
        {
            bool success = false;
            unit = Units.V_m;

            for (int i = 0; !success && i < _units_str.Length; i++)
            {
                if (String.Compare(_units_str[i], unit_str, true) == 0)
                {
                    unit = (Units)i;
                    success = true;
                }
            }

            return success;
        }

        /// <summary>
        /// Percent units are handled before any field lookup. Field-strength percent passes through
        /// unchanged, while power-density percent is squared and divided by 100, so 50 becomes 25.
        /// A unit that belongs to neither field leaves the result at 0 before rounding.
        /// </summary>
        public static double convertFieldFromDefaultUnit(double value, FieldUnits.Units new_unit)
        {
            double Converted_value = 0;

            if (new_unit == FieldUnits.Units.E_field_strength_percent || new_unit == FieldUnits.Units.H_field_strength_percent)
            {
                Converted_value = value;
            }
            else if (new_unit == FieldUnits.Units.E_power_density_percent || new_unit == FieldUnits.Units.H_power_density_percent)
            {
                Converted_value = value * value / 100.0;
            }
            else
            {
                // Only absolute units, Invalid or stray numbers reach this point, since all four
                // percent units were handled above.
                if (GetFieldByUnit(new_unit, out EmData.Field field))
                {
                    switch (field)
                    {
                        case EmData.Field.E:
                            FieldValueE.ConvertEFrom_V_m(value, (FieldValueE.Units_E)new_unit, out Converted_value);
                            break;
                        case EmData.Field.H:
                            // The cast keeps the unit because each Units_H member carries the same
                            // number as its FieldUnits.Units counterpart.
                            FieldValueH.ConvertHFrom_uT(value, (FieldValueH.Units_H)new_unit, out Converted_value);
                            break;

                        default:
                            Utils.DebugUtils.Trace("convertFieldFromDefaultUnit - Invalid parameters");
                            break;
                    }
                }
            }

            return RoundDecimalsGivenValue(Converted_value);
        }

        /// <summary>
        /// This is the reverse of convertFieldFromDefaultUnit. Percent units are not special-cased
        /// here, so they go through the E or H class conversion like any other unit.
        /// </summary>
        public static double convertFieldToVmorUt(double value, FieldUnits.Units source_unit)
        {
            double Converted_value = 0;

            if (GetFieldByUnit(source_unit, out EmData.Field field))
            {
                switch (field)
                {
                    case EmData.Field.E:
                        FieldValueE.ConvertETo_V_m(value, (FieldValueE.Units_E)source_unit, out Converted_value);
                        break;
                    case EmData.Field.H:
                        FieldValueH.ConvertHTo_uT(value, (FieldValueH.Units_H)source_unit, out Converted_value);
                        break;
                    default:
                        Utils.DebugUtils.Trace("convertFieldToVmorUt - Invalid parameters");
                        break;
                }
            }

            return RoundDecimalsGivenValue(Converted_value);
        }

        /// <summary>
        /// Uses more decimals for smaller values: 0.0123456 falls under 0.1 and keeps 5 decimals,
        /// giving 0.01235. 123.456 keeps 1 decimal, giving 123.5. Any negative value is below 0.01
        /// and keeps 6 decimals.
        /// </summary>
        public static double RoundDecimalsGivenValue(double field_value)
        {
            // Variable to store decimals
            int dec;

            // switch depending on the amount of field, smaller quantities must have more decimals
            if (field_value < 0.01)
            {
                dec = 6;
            }
            else if (field_value < 0.1)
            {
                dec = 5;
            }
            else if (field_value < 1)
            {
                dec = 4;
            }
            else if (field_value < 10)
            {
                dec = 3;
            }
            else if (field_value < 100)
            {
                dec = 2;
            }
            else
            {
                dec = 1;
            }

            return System.Math.Round(field_value, dec);
        }

    }
}
