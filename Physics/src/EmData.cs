namespace Physics
{
	public class EmData
	{

		///Free-space wave impedance
		public const double Z0_FREE_SPACE_IMPEDANCE = 377;
		///Magnetic permeability of free space (vacuum) - approximate
		public const double u0_MAGNETIC_PERMEABILITY_VACUUM_APROX = 4.0 * System.Math.PI * 1E-7;

		//============================
		//	Enums
		//============================
		///Which kind of emdition it is.
		public enum Field
		{
			///Electric field, measured in V/m, kV/m,...
			E = 0,
			///Magnetic field, measured in A/m, nT, µT,...
			H = 1,
			///Unknown emditions
			Invalid = 2,
			///Both E and H fields (names no single field)
			EH = 3
		}
		///Which kind of magnitude it is used to quantify emdition.
		public enum Magnitude : int
		{
			///Field strength (used for E in V/m, kV/m..., H in A/m, nT, µT...)
			FieldStrength = 0,
			///Flux density (used for H in T, G...)
			FluxDensity = 1,
			///Power density (used for E in W/m², µW/cm², ...)
			PowerDensity = 2,
			///Unknown
			Invalid = 3
		};
		///Which kind of detector was used to obtain the emdition
		public enum DetectorType
		{
			///Continuous current, the field is not time-dependent
			Dc,
			///True RMS (Root Mean Square), the sampling period is large enough that the field averages zero
			Rms,
			///Peak a.k.a. unweighted, use for unphysical fields, such as aleatoric fields, impulses, transients, etc. 
			Peak,
			///Root mean square over time, specific to Elektrosmog
			FastRms,
			/// <summary>
			/// Set as the default in FieldValue and in the FieldValueE constructors when no
			/// detector is given. It does not match a valid detector in comparisons.
			/// </summary>
			Invalid,
			///Instant and average values of one channel (legacy log chart detector)
			Both,
			///Average over 4 s (legacy log chart detector)
			Avg4s,
			///Maximum since the last record (legacy log chart detector)
			Max,
			///Audio region detector channel (legacy log chart detector)
			Region,
			///Weighted peak (LF exposure reports)
			WEIGHTED_PEAK
		}
		///Which kind of filtering was used to obtain the emdition.
		public enum Filtering
		{
			///Wideband or broadband - no filter
			Variable,
			///Fixed-tuning only
			Static,
			///Possible to sample in both modes
			StaticVariable,
			///Ground
			GND,
			///Unknown
			Invalid,
			///Low-pass filtered, 10 Hz cut-off frequency
			CUTOFF_FREQ_10Hz
		}

		//============================
		//	Public static methods
		//============================

		///Static method
		public static string FieldGetName(int field)
		{
			// The cast is unchecked, so any integer outside E and H yields "Unknown field".
			return FieldGetName((Field) field);
		}
		///Static method
		public static string FieldGetName(Field field)
		{
			switch (field)
			{
				case Field.E:
					return "E";
				case Field.H:
					return "H";
				default:
					return "Unknown field";
			}
		}
	}
}
