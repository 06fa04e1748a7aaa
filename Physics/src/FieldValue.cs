using System;
using Utils;

namespace Physics
{
	///This is an abstract class that represents a field from a single axis in a single axis probe. Sample values (total electric field strength, or electric x axis components) can be represented here, or qualifying values (standard deviations, maximum discrepancies, etc.)
	public abstract class FieldValue
	{
		protected EmData.Field _field = EmData.Field.Invalid;
		protected EmData.Magnitude _magnitude = EmData.Magnitude.Invalid;
		private EmData.Filtering _filtering = EmData.Filtering.Invalid;
		private EmData.DetectorType _detector = EmData.DetectorType.Invalid;

		protected FieldUnits.Units _original_units = FieldUnits.Units.Invalid;
		protected double _original_total;
		protected double _original_x;
		protected double _original_y;
		protected double _original_z;

		protected FieldUnits.Units _converted_units = FieldUnits.Units.Invalid;
		protected double _converted_total;
		protected double _converted_x;
		protected double _converted_y;
		protected double _converted_z;
		
		protected bool _total_field_is_well_defined;

		/// <summary>
		/// DateTime.Now is local time. Only the copy constructor reads this field.
		/// </summary>
		private DateTime _creation_time = DateTime.Now;

		///Abstract method.
		public abstract bool ConvertToUnit(FieldUnits.Units new_unit);
		///Convert to default_unit
		public abstract bool ConvertToDefaultUnit();
		///Verifies if the total field matches the axis field, assuming the surveymeter measures orthogonal fields. If not, returns false, and sets the magnitude value to unknown.
		public abstract bool VerifyConvertedTotalFieldAndSetMagnitude();
		
		///Total field value (in the currently set measurement unit), if it's defined.
		public double total
		{
			get { return _converted_total; }
		}
		///X value (in the currently set measurement unit), if it's defined.
		public double x
		{
			get { return _converted_x; }
		}
		///Y value (in the currently set measurement unit), if it's defined.
		public double y
		{
			get { return _converted_y; }
		}
		///Z value (in the currently set measurement unit), if it's defined.
		public double z
		{
			get { return _converted_z; }
		}
		///Get the measurement unit for the field.
		public FieldUnits.Units unit
		{
			get { return _converted_units; }
		}
		///Returns whether the total field was calculated from the axis fields (orthogonal), if it's defined.
		public bool total_field_is_well_defined
		{
			get { return _total_field_is_well_defined; }
		}
		///Returns to which kind of field does this value belong to
		public EmData.Field field
		{
			get { return _field; }
		}
		///Returns to the magnitude this value quantifies
		public EmData.Magnitude magnitude
		{
			get { return _magnitude; }
		}
		///Returns to which kind of filtering is used when obtaining the field
		public EmData.Filtering filtering
		{
			get { return _filtering; }
		}
		///Returns which kind of detector was used when obtaining the field
		public EmData.DetectorType detector
		{
			get { return _detector; }
		}
		///Protected constructor, the previous field values are ignored and overwritten.
		protected FieldValue(double total_, double x_, double y_, double z_, EmData.DetectorType detector_type_, EmData.Filtering filtering_variable_)
		{
			_filtering = filtering_variable_;
			_detector = detector_type_;
			_original_total = total_;
			_original_x = x_;
			_original_y = y_;
			_original_z = z_;
			// This calls the abstract check before the derived constructor body runs, so at this
			// point the units are still Invalid.
			OverwriteConvertedValuesWithOriginal();
		}
		///Copy constructor
		public FieldValue(FieldValue source)
		{
			_field = source._field;
			_filtering = source._filtering;
			_detector = source._detector;

			_original_units = source._original_units;
			_converted_units = source._converted_units;
			
			_original_total = source._original_total;
			_original_x = source._original_x;
			_original_y = source._original_y;
			_original_z = source._original_z;
			
			_converted_total = source._converted_total;
			_converted_x = source._converted_x;
			_converted_y = source._converted_y;
			_converted_z = source._converted_z;

			// Magnitude and well-defined flag are copied as they are, not recomputed, so the copy
			// keeps the source's check result.
			_total_field_is_well_defined = source.total_field_is_well_defined;
			_magnitude = source.magnitude;

			_creation_time = source._creation_time;
		}

		///Order operators
		public static bool operator < (FieldValue v1, FieldValue v2)
			{ return v1 != null && v1.CompareTo(v2) < 0; }
		///Order operators
		public static bool operator <= (FieldValue v1, FieldValue v2)
			{ return v1 != null && v1.CompareTo(v2) <= 0; }
		///Order operators
		public static bool operator > (FieldValue v1, FieldValue v2)
			{ return v1 != null && v1.CompareTo(v2) > 0; }
		///Order operators
		public static bool operator >= (FieldValue v1, FieldValue v2)
			{ return v1 != null && v1.CompareTo(v2) >= 0; }
		///Equality operators
		public static bool operator == (FieldValue v1, FieldValue v2)
		{
			if ((object)v1 == null && (object)v2 == null)
				return true;
			if ((object)v1 == null || (object)v2 == null)
				return false;
			// Incompatible values, such as different fields or relative against absolute units,
			// are treated as unequal instead of throwing.
			try
			{
				return (v1.CompareTo(v2) == 0);
			}
			catch
			{
				return false;
			}
		}
		///Equality operators
		public static bool operator != (FieldValue v1, FieldValue v2)
		{
			if ((object)v1 == null && (object)v2 == null)
				return false;
			if ((object)v1 == null || (object)v2 == null)
				return true;
			try
			{
				return (v1.CompareTo(v2) != 0);
			}
			catch
			{
				return true;
			}
		}
	
		///Equality method
		public override bool Equals(object obj)
		{
			// Like the == operator, Equals treats incompatible values as unequal instead of
			// throwing.
			try
			{
				return (CompareTo(obj) == 0);
			}
			catch (ArgumentException)
			{
				return false;
			}
		}
		///GetHashCode method
		public override int GetHashCode()
		{
			FieldUnits.Units unit = _converted_units;
			// This converts the instance in place and back, so the hash is taken in the default
			// unit and equal values in different units hash alike. The hash is exact on the total,
			// while equality also looks at the axes.
			ConvertToDefaultUnit();
			int hashCode = _converted_total.GetHashCode();
			ConvertToUnit(unit);
			return hashCode;
		}

		///Overwrite the converted values with the original values
		protected void OverwriteConvertedValuesWithOriginal()
		{
			_converted_total = _original_total;
			_converted_x = _original_x;
			_converted_y = _original_y;
			_converted_z = _original_z;
			_converted_units = _original_units;
			// The check runs on the restored values, so the magnitude and well-defined flag match
			// the original units again.
			VerifyConvertedTotalFieldAndSetMagnitude();
		}
		///Verify that the _original_units and _converted units are defined in the enum of type type
		protected void VerifyUnits(Type type)
		{
			// Both checks use the enum of the concrete class, so a FieldValueE rejects units of
			// another field.
			if (!Enum.IsDefined(type, (int) _original_units))
			{
				throw new ArgumentException("Invalid units selected for field");
			}
			if (!Enum.IsDefined(type, (int) _converted_units))
			{
				throw new ArgumentException("Invalid declaration of child class");
			}
		}
		///Implementation of object.CompareTo
		protected int CompareTo(object obj)
		{
			int res;
			if (obj == null)
				res = 1;
			else
			{
				FieldValue v = obj as FieldValue;
				if (v == null)
					throw new ArgumentException("Object is not a FieldValue");

				//Different fields, filterings, detectors or magnitudes are incommensurable values
				if (_field != v.field || _filtering != v.filtering || _detector != v.detector || _magnitude != v.magnitude)
					throw new ArgumentException("Cannot compare fields of different magnitudes");

				//Couldn't find a suitable criteria for comparing relative vs absolute magnitudes
				if (!FieldUnits.IsAbsoluteUnit(unit) ^ !FieldUnits.IsAbsoluteUnit(v.unit))
					throw new ArgumentException("Cannot compare relative vs absolute magnitudes ");

				FieldUnits.Units this_unit = _converted_units;
				FieldUnits.Units v_unit = v._converted_units;
				// Both operands are converted in place and then restored to their own units at the
				// end. If a conversion throws, they stay converted.
				ConvertToDefaultUnit();
				v.ConvertToDefaultUnit();
				// Totals are compared first. Only exactly equal totals fall through to the largest
				// axis value.
				if (_converted_total > v._converted_total)
					res = 1;
				else if (_converted_total < v._converted_total)
					res = -1;
				else
				{
					//Compare according to axis magnitude
					double this_axis_max = Math.Max(Math.Max(_converted_x, _converted_y), _converted_z);
					double v_axis_max = Math.Max(Math.Max(v._converted_x, v._converted_y), v._converted_z);
					if (this_axis_max > v_axis_max)
						res = 1;
					else if (this_axis_max < v_axis_max)
						res = -1;
					else
						res = 0;
				}
				ConvertToUnit(this_unit);
				v.ConvertToUnit(v_unit);
			}
			return res;
		}
///Axis quadratic sum is one of the criteria used to verify if the measured data is well formed.
		protected bool ConvertedTotalFieldMatchesAxisQuadraticSum()
		{
			double axis_sum = _converted_x * _converted_x
				+ _converted_y * _converted_y
				+ _converted_z * _converted_z;
			// The tolerance comes from DoublesMatch with the argument 3.
			return MathUtils.DoublesMatch(_converted_total, Math.Sqrt(axis_sum), 3);
		}
///Axis arithmetic sum is one of the criteria used to verify if the measured data is well formed.
		protected bool ConvertedTotalFieldMatchesAxisArithmeticSum()
		{
			return MathUtils.DoublesMatch(_converted_total, _converted_x + _converted_y + _converted_z, 3);
		}

		///Returns a new FieldValue with the units of the original values
		public static FieldValue NewSample(
			double t, double x, double y, double z,
			FieldUnits.Units units,
			EmData.DetectorType amplitude_type,
			EmData.Filtering static_variable)
		{
			FieldValue v = null;
			EmData.Field field;
			// The subclass is chosen from the field that owns the unit, so the unit also decides E
			// or H.
			if (FieldUnits.GetFieldByUnit(units, out field))
			{
				switch (field)
				{
					case EmData.Field.E:
						v = new FieldValueE(t, x, y, z, (FieldValueE.Units_E) units, amplitude_type, static_variable);
						break;
					case EmData.Field.H:
						v = new FieldValueH(t, x, y, z, (FieldValueH.Units_H) units, amplitude_type, static_variable);
						break;
				}
			}
			if (v == null)
			{
				throw new ArgumentException("Could not resolve which type of field from field units");
			}
			return v;
		}
	}
}
