/*
 * Holds H-field values on top of the FieldValue base. The constructor's unit is stored as both the
 * original and the converted unit, and each later conversion recomputes the converted total and x,
 * y and z from the original values, so repeated conversions never compound. Static conversions
 * route every absolute pair through uT (ConvertHTo_uT, then ConvertHFrom_uT), while the two
 * percent units convert only to each other. After a successful conversion,
 * VerifyConvertedTotalFieldAndSetMagnitude chooses a sum check and a magnitude from the new unit.
 */
namespace Physics
{
    public class FieldValueH : FieldValue
    {
        /// <summary>
        /// Each member reuses its FieldUnits.Units number, so casts between the two enums keep the
        /// unit in both directions. A FieldUnits number not listed here, such as an E unit, becomes
        /// an unnamed Units_H value that every switch in this class treats as its default case.
        /// </summary>
        public enum Units_H
        {
            A_m_H = (int)FieldUnits.Units.A_m_H,
            uT = (int)FieldUnits.Units.uT,
            nT = (int)FieldUnits.Units.nT,
            mT = (int)FieldUnits.Units.mT,
            T = (int)FieldUnits.Units.T,
            mG = (int)FieldUnits.Units.mG,
            G = (int)FieldUnits.Units.G,

            H_field_strength_percent = (int)FieldUnits.Units.H_field_strength_percent,
            H_power_density_percent = (int)FieldUnits.Units.H_power_density_percent
        };

        /// <summary>
        /// Reads the base's converted unit, so this value changes after each successful
        /// ConvertToUnit.
        /// </summary>
        public Units_H units_H { get { return (Units_H)this._converted_units; } }
        public const Units_H DEFAULT_UNIT = Units_H.uT;

        /// <summary>
        /// The parameter named static_variable_ is passed on as the filtering argument.
        /// </summary>
        public FieldValueH(double total_, double x_, double y_, double z_, FieldUnits.Units units_,
                           EmData.DetectorType detector_ = EmData.DetectorType.Invalid, EmData.Filtering static_variable_ = EmData.Filtering.Invalid) 
            : this(total_, x_, y_, z_, (FieldValueH.Units_H)units_, detector_, static_variable_)
        { }

        public FieldValueH(double total_, double x_, double y_, double z_, Units_H units_,
                           EmData.DetectorType detector_ = EmData.DetectorType.Invalid, EmData.Filtering filtering_ = EmData.Filtering.Invalid) 
                           : base(total_, x_, y_, z_, detector_, filtering_)
        {
            // The units must be stored before the two calls below, because the total check
            // switches on units_H.
            this._field = EmData.Field.H;
            this._original_units = (FieldUnits.Units)units_;
            this._converted_units = (FieldUnits.Units)units_;

            this.VerifyUnits(typeof(Units_H));
            this.VerifyConvertedTotalFieldAndSetMagnitude(); //Converted total set in Base constructor
        }

        public FieldValueH(FieldValue source)
            : base(source)
        { }

        public override bool ConvertToUnit(FieldUnits.Units new_unit)
        {
            return this.ConvertToUnit((Units_H)new_unit);
        }

        /// <summary>
        /// Using &amp;= rather than &amp;&amp; means all four components are still converted after
        /// one fails. On any failure the converted unit is left unchanged and
        /// OverwriteConvertedValuesWithOriginal is called. For example, an original 2 G converted
        /// to uT gives 200.
        /// </summary>
        public bool ConvertToUnit(FieldValueH.Units_H new_unit)
        {
            bool conversion_successful = true;

            conversion_successful &= FieldValueH.Convert(this._original_total,   (Units_H)this._original_units, new_unit, out this._converted_total);
            conversion_successful &= FieldValueH.Convert(this._original_x,       (Units_H)this._original_units, new_unit, out this._converted_x);
            conversion_successful &= FieldValueH.Convert(this._original_y,       (Units_H)this._original_units, new_unit, out this._converted_y);
            conversion_successful &= FieldValueH.Convert(this._original_z,       (Units_H)this._original_units, new_unit, out this._converted_z);

            if (conversion_successful)
            {
                this._converted_units = (FieldUnits.Units)new_unit;
                // The check is re-run because the magnitude depends on the unit; going from A_m_H
                // to uT changes FieldStrength to FluxDensity.
                this.VerifyConvertedTotalFieldAndSetMagnitude();
            }
            else
            {
                this.OverwriteConvertedValuesWithOriginal();
            }

            return conversion_successful;
        }

        public override bool ConvertToDefaultUnit()
        {
            return this.ConvertToUnit(FieldValueH.DEFAULT_UNIT);
        }

        /// <summary>
        /// A unit outside the listed cases records the Invalid magnitude and returns false.
        /// </summary>
        public override bool VerifyConvertedTotalFieldAndSetMagnitude()
        {
            bool total_field_is_well_defined = false;
            EmData.Magnitude magnitude = EmData.Magnitude.Invalid;

            switch (this.units_H)
            {
                case Units_H.A_m_H:
                    magnitude = EmData.Magnitude.FieldStrength;
                    total_field_is_well_defined = this.ConvertedTotalFieldMatchesAxisQuadraticSum();
                    break;

                case Units_H.uT:
                case Units_H.nT:
                case Units_H.mT:
                case Units_H.T:
                case Units_H.mG:
                case Units_H.G:
                    magnitude = EmData.Magnitude.FluxDensity;
                    total_field_is_well_defined = this.ConvertedTotalFieldMatchesAxisQuadraticSum();
                    break;

                // Percent field strength is checked as a quadratic sum, like absolute units, and
                // it is given the FieldStrength magnitude.
                case Units_H.H_field_strength_percent:
                    magnitude = EmData.Magnitude.FieldStrength;
                    total_field_is_well_defined = this.ConvertedTotalFieldMatchesAxisQuadraticSum();
                    break;

                // Power-density percent is the only case checked with the arithmetic-sum test;
                // every other listed unit uses the quadratic one.
                case Units_H.H_power_density_percent:
                    magnitude = EmData.Magnitude.PowerDensity;
                    total_field_is_well_defined = this.ConvertedTotalFieldMatchesAxisArithmeticSum();
                    break;

                default:
                    magnitude = EmData.Magnitude.Invalid;
                    break;
            }

            this._total_field_is_well_defined = total_field_is_well_defined;
            this._magnitude = magnitude;
            return total_field_is_well_defined;
        }

        public static bool Convert(double value, FieldUnits.Units original_unit, FieldUnits.Units new_unit, out double result)
        {
            return FieldValueH.Convert(value, (Units_H)original_unit, (Units_H)new_unit, out result);
        }

        /// <summary>
        /// The percent conversions square or take roots: 50 field-strength percent becomes 2500 /
        /// 100 = 25 power-density percent, and sqrt(100 × 25) takes it back to 50. Pairing a
        /// percent unit with an absolute one, or using an unlisted unit, fails in the uT hub and
        /// returns false with result 0.
        /// </summary>
        public static bool Convert(double field, Units_H original_unit, Units_H new_unit, out double result)
        {
            bool success = false;

            if (original_unit == new_unit)
            {
                result = field;
                success = true;
            }
            else if (original_unit == Units_H.H_field_strength_percent && new_unit == Units_H.H_power_density_percent)
            {
                result = (field * field) / 100;
                success = true;
            }
            else if (original_unit == Units_H.H_power_density_percent && new_unit == Units_H.H_field_strength_percent)
            {
                result = System.Math.Sqrt(100 * field);
                success = true;
            }
            else
            {
                success = FieldValueH.ConvertHTo_uT(field, original_unit, out result);
                // The && skips the second step when the first one fails. result carries the uT
                // value into the second call, which then overwrites it.
                success = success && FieldValueH.ConvertHFrom_uT(result, new_unit, out result);
            }

            return success;
        }

        /// <summary>
        /// For example, 500 nT gives 0.5 uT, 2 G gives 200 uT, and 1 A_m_H gives 1.2566370614359172
        /// uT. Percent units and unnamed values return false with 0.
        /// </summary>
        public static bool ConvertHTo_uT(double field, Units_H current_unit, out double result)
        {
            bool success = false;
            result = 0;

            switch (current_unit)
            {
                case Units_H.A_m_H:
                    result = field * 1.2566370614359172;
                    success = true;
                    break;
                
                case Units_H.uT:
                    result = field;
                    success = true;
                    break;
                
                case Units_H.nT:
                    result = field / 1000.0;
                    success = true;
                    break;
                
                case Units_H.mT:
                    result = field * 1000.0;
                    success = true;
                    break;
                
                case Units_H.T:
                    result = field * 1000.0 * 1000.0;
                    success = true;
                    break;
                
                case Units_H.mG:
                    result = field / 10.0;
                    success = true;
                    break;
                
                case Units_H.G:
                    result = field * 1000.0 / 10.0;
                    success = true;
                    break;
                
                default:
                    break;
            }

            return success;
        }

        /// <summary>
        /// Each case inverts the matching case in ConvertHTo_uT: 200 uT gives 2 G, and 1 uT gives
        /// 10 mG. Unlisted units return false with 0.
        /// </summary>
        public static bool ConvertHFrom_uT(double field, Units_H new_unit, out double result)
        {
            bool success = false;
            result = 0;

            switch (new_unit)
            {
                case Units_H.A_m_H:
                    result = field / 1.2566370614359172;
                    success = true;
                    break;
                case Units_H.uT:
                    result = field;
                    success = true;
                    break;
                case Units_H.nT:
                    result = field * 1000.0;
                    success = true;
                    break;
                case Units_H.mT:
                    result = field / 1000.0;
                    success = true;
                    break;
                case Units_H.T:
                    result = field / (1000.0 * 1000.0);
                    success = true;
                    break;
                case Units_H.mG:
                    result = field * 10.0;
                    success = true;
                    break;
                case Units_H.G:
                    result = field * 10.0 / 1000.0;
                    success = true;
                    break;
                
                default:
                    break;
            }

            return success;
        }
    }
}
