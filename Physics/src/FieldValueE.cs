namespace Physics
{
	///This class represents a field value in E units.
	///Sample values (total electric field strength, or electric x,y,z axes components) can be represented here, or qualifying values (standard deviations, maximum discrepancies, etc.)
	public class FieldValueE : FieldValue
	{
		///Possible units for E
		public enum Units_E
		{
			///V/m - Volt/meter
			V_m = 0,
			///kV/m - kilovolt/meter
			kV_m = 1,
			///µW/cm² - microwatt/square centimeter
			uW_cm2 = 2,
			///mW/cm² - milliwatt/square centimeter
			mW_cm2 = 3,
			///W/m² - watt/square meter
			W_m2 = 4,
			///A/m - Ampere/meter
			A_m = 5,
			///Percent of maximum
			E_field_strength_percent = 6,
			///Percent of maximum
			E_power_density_percent = 15
		}
		///Default unit
		public const Units_E DEFAULT_UNIT = Units_E.V_m;
		///Get the measurement unit for the field.
		public Units_E units_E
		{
			// The cast relies on Units_E members sharing their numeric values with the matching
			// FieldUnits.Units members; renumbering either enum breaks every cast between them.
			get { return (Units_E) _converted_units; }
		}
		///Constructor from original values
		public FieldValueE(double total_, double x_, double y_, double z_, FieldUnits.Units units_, EmData.DetectorType detector_ = EmData.DetectorType.Invalid, EmData.Filtering filtering_ = EmData.Filtering.Invalid)
			: this(total_,x_,y_,z_,(Units_E)units_,detector_,filtering_)
		{
		}
		///Constructor from original values
		public FieldValueE(double total_, double x_, double y_, double z_, Units_E units_, EmData.DetectorType amplitude_type_ = EmData.DetectorType.Invalid, EmData.Filtering static_variable_ = EmData.Filtering.Invalid)
			: base(total_,x_,y_,z_,amplitude_type_,static_variable_)
		{
			_field = EmData.Field.E;

			// Original and converted units both start as the constructor unit, so VerifyUnits
			// checks the same value twice here and throws ArgumentException if it is not a Units_E
			// member.
			_original_units = (FieldUnits.Units) units_;
			_converted_units = (FieldUnits.Units) units_;
			VerifyUnits(typeof(Units_E));

			// This runs after the units are set, because the check chosen depends on units_E. The
			// base constructor already called it once with the units still Invalid, which matched
			// no case.
			VerifyConvertedTotalFieldAndSetMagnitude();
		}
		///Copy constructor
		public FieldValueE(FieldValue source) : base(source)
		{
		}

		///Object method
		public override bool ConvertToUnit(FieldUnits.Units new_unit)
		{
			// The cast is unchecked: a FieldUnits value with no Units_E member falls through both
			// switches, and Convert returns false.
			return ConvertToUnit((Units_E)new_unit);
		}
		///Converts the value to a new unit, if possible
		public bool ConvertToUnit(Units_E new_unit)
		{
			bool success = true;
			// Conversion always starts from the original values, so repeated conversions never
			// compound rounding. The && stops at the first failing axis, and the else branch
			// restores every converted field.
			success = success && Convert(_original_total,	(Units_E)_original_units, new_unit, out _converted_total);
			success = success && Convert(_original_x,		(Units_E)_original_units, new_unit, out _converted_x);
			success = success && Convert(_original_y,		(Units_E)_original_units, new_unit, out _converted_y);
			success = success && Convert(_original_z,		(Units_E)_original_units, new_unit, out _converted_z);
			if (success)
			{
				_converted_units = (FieldUnits.Units) new_unit;
				VerifyConvertedTotalFieldAndSetMagnitude();
			}
			else
			{
				// On failure the value returns to its original unit, not to the unit it held
				// before this call.
				OverwriteConvertedValuesWithOriginal();
			}
			return success;
		}
		///Convert to DEFAULT_UNIT
		public override bool ConvertToDefaultUnit()
		{
			return ConvertToUnit(DEFAULT_UNIT);
		}
		///Verifies if the total field matches the axis field, assuming the surveymeter measures orthogonal fields. If not, returns false, and sets the magnitude value to unknown.
		public override bool VerifyConvertedTotalFieldAndSetMagnitude()
		{
			// Units with no case here, such as an out-of-range cast, leave the result false and
			// the magnitude Invalid.
			bool res = false;
			EmData.Magnitude magnitude = EmData.Magnitude.Invalid;
			switch (units_E)
			{
				case Units_E.V_m:
				case Units_E.kV_m:
				case Units_E.A_m:
					// Field-strength axes combine in quadrature. For example, x=3, y=4, z=0 V/m
					// gives a total of 5 V/m.
					res = ConvertedTotalFieldMatchesAxisQuadraticSum();
					magnitude = EmData.Magnitude.FieldStrength;
					break;
				case Units_E.uW_cm2:
				case Units_E.mW_cm2:
				case Units_E.W_m2:
					// Power density adds linearly across orthogonal axes. For example, 1+2+3
					// µW/cm² gives a total of 6.
					res = ConvertedTotalFieldMatchesAxisArithmeticSum();
					magnitude = EmData.Magnitude.PowerDensity;
					break;
				case Units_E.E_field_strength_percent:
					res = ConvertedTotalFieldMatchesAxisQuadraticSum();
					magnitude = EmData.Magnitude.FieldStrength;
					break;
				case Units_E.E_power_density_percent:
					magnitude = EmData.Magnitude.PowerDensity;
					res = ConvertedTotalFieldMatchesAxisArithmeticSum();
					break;
			}
			_total_field_is_well_defined = res;
			_magnitude = magnitude;
			return res;
		}

		///Static method. Convert a field to a different unit.
		public static bool Convert(double value, FieldUnits.Units original_unit, FieldUnits.Units new_unit, out double result)
		{
			return Convert(value,(FieldValueE.Units_E) original_unit, (FieldValueE.Units_E) new_unit, out result);
		}

		///Convert to anything
		public static bool Convert(double field,
			Units_E original_unit, Units_E new_unit,
			out double result)
		{
			bool success = false;
			if (original_unit == new_unit)
			{
				result = field;
				success = true;
			}
			else if (original_unit == Units_E.E_field_strength_percent && new_unit == Units_E.E_power_density_percent)
			{
				// Power scales with the square of field strength, so 50% strength becomes
				// 50*50/100 = 25% power.
				result = field * field/ 100;
				success = true;
			}
			else if (original_unit == Units_E.E_power_density_percent && new_unit == Units_E.E_field_strength_percent)
			{
				// This inverts the step above: 25% power gives sqrt(2500) = 50% strength. Negative
				// input gives NaN.
				result = System.Math.Sqrt(100 * field);
				success = true;
			}
			else
			{
				// Every other pair goes through V/m. A percent unit on either side finds no case
				// in these switches, so the conversion fails.
				success = ConvertETo_V_m(field, original_unit, out result)
					&& ConvertEFrom_V_m(result, new_unit, out result);
			}
			return success;
		}
		///Convert to V_m
		public static bool ConvertETo_V_m(double field, Units_E current_unit, out double result)
		{
			bool success = false; result = 0;
			switch (current_unit)
			{
				case Units_E.V_m:
					result = field;
					success = true;
					break;
				case Units_E.kV_m:
					result = field * 1000;
					success = true;
					break;
				case Units_E.uW_cm2:
					// 377 ohm times 0.01, because 1 µW/cm² = 0.01 W/m². For example, 100 µW/cm²
					// gives sqrt(377), about 19.4 V/m.
					result = System.Math.Sqrt(field * 3.77);
					success = true;
					break;
				case Units_E.mW_cm2:
					// 1 mW/cm² = 10 W/m², so the factor is 377*10. Negative power density gives
					// NaN.
					result = System.Math.Sqrt(field * 3770);
					success = true;
					break;
				case Units_E.W_m2:
					result = System.Math.Sqrt(field * EmData.Z0_FREE_SPACE_IMPEDANCE);
					success = true;
					break;
				case Units_E.A_m:
					// E = Z0 * H with Z0 = 377 ohm, so 1 A/m gives 377 V/m.
					result = field * EmData.Z0_FREE_SPACE_IMPEDANCE;
					success = true;
					break;
			}
			return success;
		}
		///Convert from V_m
		public static bool ConvertEFrom_V_m(double field, Units_E new_unit, out double result)
		{
			bool success = false; result = 0;
			switch (new_unit)
			{
				case Units_E.V_m:
					result = field;
					success = true;
					break;
				case Units_E.kV_m:
					result = field / 1000;
					success = true;
					break;
				case Units_E.A_m:
					result = field / EmData.Z0_FREE_SPACE_IMPEDANCE;
					success = true;
					break;
				case Units_E.uW_cm2:
					// S = E²/Z0, expressed in µW/cm². For example, 19.4 V/m gives about 100
					// µW/cm². The sign of a negative field is lost here.
					result = field * field / 3.77;
					success = true;
					break;
				case Units_E.mW_cm2:
					result = field * field / 3770;
					success = true;
					break;
				case Units_E.W_m2:
					result = field * field / EmData.Z0_FREE_SPACE_IMPEDANCE;
					success = true;
					break;
			}
			return success;
		}
	}
}
