using System;
using System.ComponentModel;
using System.Drawing;
using Firmware;
using Utils;

namespace WavemonSpecs
{
	public class WavemonProductSpecsLF : WavemonProductSpecs
	{
		/// <summary>
		/// These are static fields, not constants, so they can be changed at run time.
		/// GetProductByName reads the current value.
		/// </summary>
		public static string PRODUCT_NAME = "WAVEMON-LF";
		/// <summary>
		/// The pattern is two digits, "LF", one capital letter and five digits, for example
		/// 23LFA12345. It has no anchors, so as a regex it also matches inside a longer string.
		/// </summary>
		public static string DEVICE_SERIAL_PATTERN = @"[0-9]{2}LF[A-Z]{1}[0-9]{5}";
		public static string UPDATES_FOLDER_APP = @"\\server\Tecnics\Release\Wavemon-LF\Firmware\Application";
		public static string UPDATES_FOLDER_APP_RELEASE_CANDIDATES = @"\\server\Tecnics\Release\Wavemon-LF\Firmware\Application\ReleaseCandidates";
		public static string UPDATES_FOLDER_BOOTLOADER = @"\\server\Tecnics\Release\Wavemon-LF\Firmware\Bootloader";
		public static string UPDATES_FOLDER_FPGA = @"\\server\Tecnics\Release\Wavemon-LF\Firmware\FPGA";

		internal WavemonProductSpecsLF() : base()
		{
			// LF overrides only three entries. The remaining feature versions stay at the 0.0.0
			// set by the base constructor.
			product_id = Product.LF;
			// serial_pattern only exposes this field, so each derived constructor must set it.
			// Otherwise the pattern stays empty.
			this._serial_pattern_instance = DEVICE_SERIAL_PATTERN;
			// These two features are marked as not applying to LF, rather than left at zero.
			FW_VERSION_AVG_ON_LEDS = FW_FEATURE_DOES_NOT_APPLY;
			FW_VERSION_DOUBLE_TAP = FW_FEATURE_DOES_NOT_APPLY;
			FW_VERSION_UC_MODEL = new VersionNumber(1, 12);
			PRODUCT_COLOR = Color.SaddleBrown;
			UPDATES_PATH_BOOTLOADER = UPDATES_FOLDER_BOOTLOADER;
			UPDATES_PATH_APP = UPDATES_FOLDER_APP;
			UPDATES_PATH_FPGA = UPDATES_FOLDER_FPGA;
		}
	}

	public class WavemonProductSpecs
	{
		private const uint FW_VERSION_NOT_INITIALIZED = 0;
		
		#region Variables

		/// <summary>
		/// Copy a private variable to make it available on derived classes as well as this class
		/// @important This string must have a r-value by the constructure of this class!
		/// Is not meant to be assigned more than once!!
		/// </summary>
		protected string _serial_pattern_instance = string.Empty;

		/// <summary>
		/// Copy of DEVICE_SERIAL_PATTERN variable!
		/// @note don't keep the original variable as it is "constant" and it wouldn't be possible to assign a new value to it.
		/// </summary>
		public string serial_pattern
		{
			get { return _serial_pattern_instance; }
		}

		/// <summary>
		/// Constant,not used version number
		/// </summary>
		public
			Firmware.VersionNumber FW_FEATURE_DOES_NOT_APPLY { get; protected set; }
		// This calls for checking if the device has a compatible fw version supporting a specific feature
		public
			Firmware.VersionNumber FW_VERSION_FOR_GPS_VALIDATION { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_FOR_BAROMETER_INFO { get; protected set; }
		public
		Firmware.VersionNumber FW_VERSION_FOR_ACCELEROMETER_INFO { get; protected set; }		
		public
			Firmware.VersionNumber FW_VERSION_FOR_BATTERY_INFO { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_FOR_DEMO_MODE { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_ACCELEROMETER_FLAG { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_SIGNALS { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_AVG_ON_LEDS { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_POWERLINE { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_SNOOZE { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_PEAK_GRAPHS { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_GPS_SATS { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_LIMITS { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_DOUBLE_TAP { get; protected set; }
		public
			Firmware.VersionNumber FW_VERSION_UC_MODEL { get; protected set; }
				
		public
			Color PRODUCT_COLOR { get; protected set; }
		public
			string UPDATES_PATH_APP { get; protected set; }
		public
			string UPDATES_PATH_FPGA { get; protected set; }
		public
			string UPDATES_PATH_BOOTLOADER { get; protected set; }
		public
			Product product_id { get; protected set; }

		#endregion
		#region Methods

		/// <summary>
		/// This is true only for Broadband and LF. The base constructor sets Invalid, and only the
		/// derived constructors replace it.
		/// </summary>
		public bool product_is_known { get { return product_id != Product.Invalid; } }

		#endregion
		#region Constructors

		// We cannot declare virtual functions to be called for this constructor because 
		// the colleagues in the derived classes haven't be constructed yet. 
		// The following changes would affect all the pages using this DLL, 
		// so we decide to deprecate the constructure that requires a product name and preload
		// are the specs. Instead, we will create a constructor where the product is given BEFORE 
		// constructing the specs of the derived classes.
		// @see WavemonProductSpecs.FromProduct(WavemonProductSpecs.Product product)
		protected
		WavemonProductSpecs() : base()
		{
			// A plain base instance stays Invalid, so product_is_known is false for it.
			this.product_id = Product.Invalid;
			// The major number is the largest uint, so this version sits above any version built
			// from ordinary numbers. LF assigns it to the features it lacks.
			this.FW_FEATURE_DOES_NOT_APPLY = new VersionNumber(uint.MaxValue, 99, 99);
			// Every feature version starts at 0.0.0. A derived class overwrites only the features
			// its product has, and any feature left alone keeps this zero value.
			this.FW_VERSION_FOR_GPS_VALIDATION = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_FOR_BAROMETER_INFO = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_FOR_ACCELEROMETER_INFO = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_FOR_BATTERY_INFO = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_FOR_DEMO_MODE = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_ACCELEROMETER_FLAG = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_SIGNALS = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_AVG_ON_LEDS = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_POWERLINE = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_SNOOZE = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_PEAK_GRAPHS = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_GPS_SATS = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_LIMITS = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_DOUBLE_TAP = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			this.FW_VERSION_UC_MODEL = new VersionNumber(FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED, FW_VERSION_NOT_INITIALIZED);
			// Plum is the colour of the unspecific base specs. Each known product replaces it with
			// its own colour.
			this.PRODUCT_COLOR = Color.Plum;
		} 

		#endregion
		/// <summary>
		/// Broadband is 0 and LF is 1. Invalid must stay last, because it serves as the catch-all
		/// value.
		/// </summary>
		public enum Product :int
		{
			Broadband = 0,
			LF,
			/// A product with one field per probe, whose "%" log unit is a field strength
			/// percent (Wavemon's LogRecord_v4); no device reports it.
			SINGLE_FIELD,
			Invalid
		}

		/// <summary>
		/// This function is MANDATORY in order to correctly create an object having specifies
		/// aside from the interface and this class.
		/// </summary>
		/// <param name="product"></param>
		/// <returns></returns>
		public static WavemonProductSpecs FromProduct(Product product)
		{
			WavemonProductSpecs specs = null;
		
			// Invalid, or any int cast to Product outside the named members, gets the base object.
			// That object has an empty serial pattern, Plum colour and unset update paths.
			switch(product)
			{
				case Product.Broadband:
					specs = new WavemonProductSpecsBroadband();
					break;
				case Product.LF:
					specs = new WavemonProductSpecsLF();
					break;
				default:
					specs = new WavemonProductSpecs(); // Default specs object (unespecific values!)
					break;
			}

			return specs;
		}

		/// <summary>
		/// This function is mandatory to get a known product still being in the same assembly.
		/// </summary>
		/// <param name="name"></param>
		public static Product GetProductByName(string name)
		{
			// The comparison is case sensitive and culture sensitive. A null name matches neither
			// product name and gives Invalid.
			if(String.Compare(name, WavemonProductSpecsBroadband.PRODUCT_NAME) == 0)
			{
				return Product.Broadband;
			}
			if(String.Compare(name, WavemonProductSpecsLF.PRODUCT_NAME) == 0)
			{
				return Product.LF;
			}
			return Product.Invalid;
		}

		/// <summary>
		/// This function is deprecated.
		/// The derived classes cannot be called from the constructor of the base class
		/// as doing so wouldn't construct the derived class until we're done with the base class.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static WavemonProductSpecs FromProductName(string name)
		{
			WavemonProductSpecs specs;

			// This builds the same objects as FromProduct, with the product found by its name
			// first.
			switch(WavemonProductSpecs.GetProductByName(name))
			{
				case Product.Broadband:
					specs = new WavemonProductSpecsBroadband();
					break;
				case Product.LF:
					specs = new WavemonProductSpecsLF();
					break;
				default:
					specs = new WavemonProductSpecs();
					break;
			}
			return specs;
		}
	}
	public class WavemonEeprom
	{
		public WavemonEeprom()
		{
		}
		/// <summary>
		/// Members take their ordinal values from declaration order, starting at 0. Each major and
		/// minor version number is split into paired _T and _U entries, and the device serial takes
		/// ten consecutive entries, 0 to 9.
		/// </summary>
		public enum Variables :int
		{
			BOOTLOADER_V_MAJOR_T,
			BOOTLOADER_V_MAJOR_U,
			BOOTLOADER_V_MINOR_T,
			BOOTLOADER_V_MINOR_U,
			VERSION_MAJOR_T,
			VERSION_MAJOR_U,
			VERSION_MINOR_T,
			VERSION_MINOR_U,
			NEXT_VERS_MAJOR_T,
			NEXT_VERS_MAJOR_U,
			NEXT_VERS_MINOR_T,
			NEXT_VERS_MINOR_U,
			UPDATE_FW_FLAG,
			CALIBRATION_MODE,
			CRITICAL_ERROR,
			DEVICE_SERIAL_0,
			DEVICE_SERIAL_1,
			DEVICE_SERIAL_2,
			DEVICE_SERIAL_3,
			DEVICE_SERIAL_4,
			DEVICE_SERIAL_5,
			DEVICE_SERIAL_6,
			DEVICE_SERIAL_7,
			DEVICE_SERIAL_8,
			DEVICE_SERIAL_9,
			MEASURE_APP_MARK,
			ZERO_MODE,
			EEPROM_FIRST_RUN,
			GPS_ENABLED,
			DEMO_MODE,
			// The names below are sent as they are by EEPROM_VAR_GET/SET (the name is the wire text).
			VAR_CALIBRATION_MODE,
			VAR_DEMO_MODE_ENABLED,
			VAR_GPS_ON,
			APP_version_major,
			APP_version_minor,
			APP_compilation_year,
			APP_compilation_month,
			APP_compilation_day,
			APP_compilation_hour,
			APP_digital_signature,
			BTL_version_major,
			BTL_version_minor,
			BTL_compilation_year,
			BTL_compilation_month,
			BTL_compilation_day,
			BTL_compilation_hour,
			DEVICE_number,
			GPS_init,
			GPS_init_retries,
			MC_ALARM_value,
			SYS_MAJOR_H,
			SYS_MAJOR_L,
			SYS_MINOR_H,
			SYS_MINOR_L,
			SYS_UPDATE_REQ
		};
	}
	/// <summary>
	/// This must mirror the device specifications
	/// </summary>
	public class WavemonProductSpecsBroadband : WavemonProductSpecs
	{
		public static string PRODUCT_NAME = "WAVEMON";
		/// <summary>
		/// This has the same shape as the LF pattern, but with "WM" in place of "LF", for example
		/// 23WMB00042.
		/// </summary>
		public static string DEVICE_SERIAL_PATTERN = @"[0-9]{2}WM[A-Z]{1}[0-9]{5}";
		public static string UPDATES_FOLDER_APP = @"\\server\Tecnics\Release\Wavemon-Broadband\Firmware\Application";
		/// <summary>
		/// This one is a const, unlike the matching field in the LF class, so its value is compiled
		/// into any code that uses it.
		/// </summary>
		public const string UPDATES_FOLDER_APP_RELEASE_CANDIDATES = @"\\server\Tecnics\Release\Wavemon-Broadband\Firmware\Application\ReleaseCandidates";
		public static string UPDATES_FOLDER_BOOTLOADER = @"\\server\Tecnics\Release\Wavemon-Broadband\Firmware\Bootloader";

		internal WavemonProductSpecsBroadband() : base()
		{
			this.product_id = Product.Broadband;
			this._serial_pattern_instance = DEVICE_SERIAL_PATTERN; // Assign right after constructing the derived class the serial pattern!
			// With two arguments, the version is given as major and minor, for example 1.10. These
			// values must rise with the firmware release that brought each feature.
			FW_VERSION_FOR_GPS_VALIDATION = new VersionNumber(1, 10);
			FW_VERSION_FOR_BAROMETER_INFO = new VersionNumber(1, 12);
			FW_VERSION_FOR_ACCELEROMETER_INFO = new VersionNumber(1, 12);
			FW_VERSION_FOR_BATTERY_INFO = new VersionNumber(1, 12);
			FW_VERSION_FOR_DEMO_MODE = new VersionNumber(1, 13);
			FW_VERSION_ACCELEROMETER_FLAG = new VersionNumber(1, 13);
			FW_VERSION_SIGNALS = new VersionNumber(1, 14);
			FW_VERSION_AVG_ON_LEDS = new VersionNumber(1, 14);
			FW_VERSION_POWERLINE = new VersionNumber(1, 14);
			FW_VERSION_SNOOZE = new VersionNumber(1, 14);
			FW_VERSION_PEAK_GRAPHS = new VersionNumber(1, 14);
			FW_VERSION_GPS_SATS = new VersionNumber(1, 15);
			FW_VERSION_LIMITS = new VersionNumber(1, 20);
			FW_VERSION_DOUBLE_TAP = new VersionNumber(1, 23);
			FW_VERSION_UC_MODEL = new VersionNumber(1, 25);
			PRODUCT_COLOR = Color.CornflowerBlue;
			UPDATES_PATH_APP = UPDATES_FOLDER_APP;
			// By design, wavemon goes without a FPGA component
			UPDATES_PATH_FPGA = string.Empty;
			UPDATES_PATH_BOOTLOADER = UPDATES_FOLDER_BOOTLOADER;
		}
	}
	public class WavemonSystem
	{		
		/// <summary>
		/// The flags take implicit values 0, 1, 2 and so on, in declaration order. Inserting or
		/// reordering members changes the number of every flag after that point.
		/// </summary>
		[TypeConverter(typeof(LocalizedEnumConverter))]
		public enum Flag : int
		{
			USB_INIT,
			FS_INIT,
			CALIB,
			ERROR,
			SYSTEM_OFF_REQUESTED,
			GPS_INIT,
			CHARGE_INIT,
			BAD_BATTERIES_ON_STARTUP,
			BATTERY_OK,
			LOW_BATTERY_1,
			LOW_BATTERY_2,
			SF_BATTERIES_INTERRUPT_TRIGGERED,
			LOW_BATTERY_STOPPING_SYSTEM,
			FLAG_SYS_INIT_COMPLETE,
			SF_ZERO_MODE,
			SF_RESET_REQUESTED,
			SF_DEFAULT_ADJUSTMENT,
			ACCELEROMETER_OK,
			BAROMETER_OK,
			FPGA_OK,
			SF_DEMO_MODE,
			SF_SNOOZE_ALARMS,
			SF_FIELD_ALARM,
			SF_SNOOZE_ENABLED,
			SF_FREE_FALLED,
			Invalid
		};
		#region Methods

		#region System Flags
		/// <summary>
		/// This returns the enum identifier as written, for example "SF_DEMO_MODE". It does not
		/// return the converted display text from the TypeConverter.
		/// </summary>
		public static string SysFlagGetName(Flag flag)
		{
			return flag.ToString();
		}

		public static Flag SysFlagGetByName(string name)
		{
			Flag flag = Flag.Invalid;

			foreach(Flag item in Enum.GetValues(typeof(Flag)))
			{
				// Unlike GetProductByName, this match ignores case, and the first matching member
				// wins. An unknown name, or null, returns Invalid, and so does the name "Invalid"
				// itself.
				if(string.Compare(item.ToString(), name, true) == 0)
				{
					flag = item;
					break;
				}
			}
			return flag;
		}

		#endregion
		#endregion
	}
}
