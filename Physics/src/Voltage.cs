using System;
using Utils;

namespace Physics
{
	///This class stores a Voltage or a Difference of Potentials between two points in space. Voltages can be converted back and forth between pV, nV, uV, mV, etc.
	public class Voltage : IComparable
	{
		///Available units for voltage, going from Pico up to Kilo
		public enum Unit : int
		{
			///Pico
			pV = 0,
			///Nano
			nV = 1,
			///Micro
			uV = 2,
			///Mili
			mV = 3,
			///Unity
			V = 4,
			///Kilo
			kV = 5,
			///Cannot be used
			Invalid = 6
		}

		private double _original_value; private Unit _original_unit = Unit.Invalid;
		private double _converted_value; private Unit _converted_unit = Unit.Invalid;

		///Get the value with it's current unit
		public double value { get { return _converted_value; } }
		///Get the current unit
		public Unit unit { get { return _converted_unit; } }

		///Constructor
		public Voltage(double value, Unit unit)
		{
			if (!UnitIsValid(unit))
			{
				throw new ArgumentException("Invalid unit");
			}
			_original_value = value;
			_original_unit = unit;
			_converted_value = value;
			_converted_unit = unit;
		}
		///Copy constructor
		public Voltage(Voltage v) : this(v._original_value, v._original_unit)
		{
			// The copy rebuilds from the source's original value and unit, then converts to its
			// current unit, so both states match the source.
			ConvertToUnit(v.unit);
		}

		///Converts the value to a new unit, if possible
		public bool ConvertToUnit(Unit new_unit)
		{
			bool success = false;
			if ( Convert(_original_value, _original_unit, new_unit, out _converted_value) )
			{
				_converted_unit = new_unit;
				success = true;
			}
			else
			{
				_converted_unit = _original_unit;
				_converted_value = _original_value;
			}
			return success;
		}
		///Gets the value in another (valid) unit
		public double GetInUnit(Unit unit)
		{
			double res = 0;
			// On an invalid unit Convert fails and this returns 0, not an error.
			Convert(_original_value, _original_unit, unit, out res);
			return res;
		}
		///Converts to string
		public override string ToString()
		{
			//Remember that the smallest magnitude is executed first
			Unit new_unit = _converted_unit;
			double new_value = _converted_value;
			//Try to use the smallest unit possible
			while (Math.Abs(new_value) < 0.01 && new_unit > Unit.pV)
			{
				new_unit--;
				Convert(_converted_value, _converted_unit, new_unit, out new_value);
			}
			//Try to use the biggest unit possible
			while (Math.Abs(new_value) > 10000 && new_unit < Unit.kV)
			{
				new_unit++;
				Convert(_converted_value, _converted_unit, new_unit, out new_value);
			}
			return new_value.ToString("0.###") + " " + new_unit.ToString();
		}
		
///Object method
		public int CompareTo(object obj)
		{
			if (obj == null)
			{
				return 1;
			}
			Voltage v = obj as Voltage;
			if (v != null)
			{
				Voltage v2 = new Voltage(v);
				// The argument is copied before conversion, so v itself keeps its unit.
				v2.ConvertToUnit(unit);
				if (value < v2.value)
					return -1;
				else if (v2.value == value)
					return 0;
				else
					return 1;
			}
			else
				throw new ArgumentException("Object is not a Voltage");
		}

		///Static method. Convert a voltage to a different unit.
		public static bool Convert(double input, Unit input_unit, Unit output_unit, out double result)
		{
			bool success = false;
			result = 0;
			if (UnitIsValid(input_unit) && UnitIsValid(output_unit))
			{
				result = input;
				// Each enum step is a factor of 1000, so this depends on Unit numbers staying
				// consecutive from pV to kV. For example, 2 V to mV gives 2000.
				while ((int)input_unit > (int)output_unit)
				{
					result *= 1000;
					input_unit--;
				}
				while ((int)input_unit < (int)output_unit)
				{
					result /= 1000;
					input_unit++;
				}
				success = true;
			}
			return success;
		}
		///Static method, verifies input
		public static bool UnitIsValid(Unit unit)
		{
			Array array = Enum.GetValues(typeof(Unit));
			bool found = false;
			for (int i = 0; !found && i < array.Length; i++)
			{
				if (unit == (Unit) array.GetValue(i))
					found = true;
			}
			// Invalid is a defined member, so it has to be excluded separately after the lookup.
			return found && unit != Unit.Invalid;
		}
		///Order operators
		public static bool operator < (Voltage v1, Voltage v2)
			{ return v1.CompareTo(v2) < 0; }
		///Order operators
		public static bool operator <= (Voltage v1, Voltage v2)
			{ return v1.CompareTo(v2) <= 0; }
		///Order operators
		public static bool operator > (Voltage v1, Voltage v2)
			{ return v1.CompareTo(v2) > 0; }
		///Order operators
		public static bool operator >= (Voltage v1, Voltage v2)
			{ return v1.CompareTo(v2) >= 0; }
		///Equality operators
		public static bool operator == (Voltage v1, Voltage v2)
			{ if (ReferenceEquals(v1, null)) return ReferenceEquals(v2, null); return v1.CompareTo(v2) == 0; }
		///Equality operators
		public static bool operator != (Voltage v1, Voltage v2)
			{ if (ReferenceEquals(v1, null)) return !ReferenceEquals(v2, null); return v1.CompareTo(v2) != 0; }
			
		///Equality method
		public override bool Equals(object obj)
		{
			return (obj is Voltage && CompareTo(obj) == 0);
		}
		///GetHashCode method
		public override int GetHashCode()
		{
			// Equal voltages in different units get the same hash. The cast truncates toward zero,
			// and values beyond the int range give an unspecified result.
			return (int)(GetInUnit(Unit.mV));
		}
	}
}
