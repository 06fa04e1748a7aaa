/*
 * Specializes SerialDevice for the instrument. Static factories pick a simulated COM port, one USB
 * VCP description or a list of them. Every constructor hands the commands assembly name and both
 * ping periods to the base, then InitDevice builds the subsystem objects, each bound to this
 * device. Liveness is checked with an echo command. The serial disk receives a CRC32 routine for
 * PC files and an estimate of how long the device takes to checksum.
 */
using CommProtocol;
using Utils;
using RJCP.IO.Ports;
using SerialDev;
using static SerialDev.CommsImplementation;
using SerialDeviceDisk;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using USBClassLibrary;
using WavemonCommands;
using Force.Crc32;

namespace Wavemon
{
    public class WavemonDevice : SerialDevice
    {
        public const uint WM_USB_VENDOR_ID_DEFAULT = 0x04D8;
        public const uint WM_USB_PRODUCT_ID_DEFAULT = 0xF03C;

        public const uint WM_RF_HW_3_0_VID = 0x0403;
        public const uint WM_RF_HW_3_0_PID_FTDI_DEFAULT = 0x6015;
        public const uint WM_RF_HW_3_0_PID_CYLAVAN = 0x7BC9;

        /// <summary>
        /// Both hardware 3.0 descriptions share this descriptor, baud rate and VID and differ only
        /// in PID.
        /// </summary>
        private const string WM_RF_HW_3_USB_FTDI_descriptor = "FT230X Basic UART";

        private const int WM_RF_HW_3_0_BAUDRATE = 500000;

        /// <summary>
        /// The default description uses 9600 baud and an empty descriptor string, unlike the two
        /// hardware 3.0 entries.
        /// </summary>
        private static UsbDescriptionVCP WM_USB_DEFAULT = new UsbDescriptionVCP(WM_USB_VENDOR_ID_DEFAULT, WM_USB_PRODUCT_ID_DEFAULT, new int[] { 9600 }, 0, "");
        private static UsbDescriptionVCP WM_USB_RF_3_0_PID_FTDI = new UsbDescriptionVCP(WM_RF_HW_3_0_VID, WM_RF_HW_3_0_PID_FTDI_DEFAULT, new int[] { WM_RF_HW_3_0_BAUDRATE }, 0, WM_RF_HW_3_USB_FTDI_descriptor);
        private static UsbDescriptionVCP WM_USB_RF_3_0_PID_CYLAVAN = new UsbDescriptionVCP(WM_RF_HW_3_0_VID, WM_RF_HW_3_0_PID_CYLAVAN, new int[] { WM_RF_HW_3_0_BAUDRATE }, 0, WM_RF_HW_3_USB_FTDI_descriptor);

        /// <summary>
        /// The connected period is also added to every checksum time estimate in
        /// GetDeviceChecksumCalcTimeMs.
        /// </summary>
        private const int PING_PERIOD_IF_CONNECTED_MS = 2000;        // Check device every time interval
        private const int PING_PERIOD_IF_DISCONNECTED_MS = 500;      // Check device every time interval

        private const int WAVEMON_DEFAULT_IN_BUFFER_SIZE = 500;
        private const int WAVEMON_DEFAULT_OUT_BUFFER_SIZE = 500;

        /// <summary>
        /// Root path handed to SerialDisk in InitDevice.
        /// </summary>
        public const string WAVEMON_ROOT_PATH = "A:\\";
        private const string WAVEMON_COMMANDS_ASSEMBLY_NAME = "WavemonCommands";

        private Accelerometer _accelerometer;
        private Barometer _barometer;
        private SerialDisk _disk;
        private AppUpdater _firmware_updater;
        private MeasurementDevices _measurement_devices;
        private HumanInterface _human_interface;
        private Log _log;
        private WavemonSettings _wavemon_settings;
        private SystemInfo _sys_info;
        private GPS _gps_info;
        private Batteries _batteries;
        private Time _time;
        private FPGA _fpga;

        public Accelerometer accelerometer { get { return _accelerometer; } }
        public AppUpdater firmware_updater { get { return _firmware_updater; } }
        public Barometer barometer { get { return _barometer; } }
        public Batteries batteries { get { return _batteries; } }
        public FPGA fpga { get { return _fpga; } }
        public GPS gps { get { return _gps_info; } }
        public HumanInterface human_interface { get { return _human_interface; } }
        public Log log { get { return _log; } }
        public MeasurementDevices measurement_devices { get { return _measurement_devices; } }
        public SerialDisk disk { get { return _disk; } }
        public SystemInfo sys_info { get { return _sys_info; } }
        public Time time { get { return _time; } }
        public WavemonSettings settings { get { return _wavemon_settings; } }

        #region Static Devices
        /// <summary>
        /// Fixed port name and baud rate, with no USB lookup.
        /// </summary>
        public static WavemonDevice UseSimulation()
        {
            return new WavemonDevice("COM41", 115200, PING_PERIOD_IF_CONNECTED_MS, PING_PERIOD_IF_DISCONNECTED_MS);
        }
        public static WavemonDevice UseRealDevice()
        {
            // Passes all three descriptions in this order; the single-description factories below
            // target only one.
            return new WavemonDevice(new List<UsbDescriptionVCP>(){ WM_USB_DEFAULT, WM_USB_RF_3_0_PID_CYLAVAN, WM_USB_RF_3_0_PID_FTDI}, PING_PERIOD_IF_CONNECTED_MS, PING_PERIOD_IF_DISCONNECTED_MS);
        }
        public static WavemonDevice UseRF3_0_Device__usb_vid_pid_FTDI()
        {
            return new WavemonDevice(WM_USB_RF_3_0_PID_FTDI, PING_PERIOD_IF_CONNECTED_MS, PING_PERIOD_IF_DISCONNECTED_MS);
        }
        public static WavemonDevice UseRF3_0_Device__usb_vid_pid_CYLAVAN()
        {
            return new WavemonDevice(WM_USB_RF_3_0_PID_CYLAVAN, PING_PERIOD_IF_CONNECTED_MS, PING_PERIOD_IF_DISCONNECTED_MS);
        }
        #endregion

        #region Constructors
        protected WavemonDevice(string port_name, int baudrate, int check_period_connected_msec, int check_period_disconnected_msec)
            : base(WAVEMON_COMMANDS_ASSEMBLY_NAME, port_name, baudrate, check_period_connected_msec, check_period_disconnected_msec)
        {
            InitDevice();
        }

        protected WavemonDevice(UsbDescriptionVCP vcp_description, int check_period_connected_msec, int check_period_disconnected_msec)
            : base(WAVEMON_COMMANDS_ASSEMBLY_NAME, vcp_description, check_period_connected_msec, check_period_disconnected_msec)
        {
            InitDevice();
        }
        protected WavemonDevice(List<UsbDescriptionVCP> vcp_descriptions, int check_period_connected_msec, int check_period_disconnected_msec)
            : base(WAVEMON_COMMANDS_ASSEMBLY_NAME, vcp_descriptions, check_period_connected_msec, check_period_disconnected_msec)
        {
            InitDevice();
        }
        #endregion

        /// <summary>
        /// Estimates 156 ms plus 0.009 ms per byte, rounded up, plus the connected ping period. For
        /// example, 100000 bytes gives 156 + 900 = 1056, and 1056 + 2000 = 3056 ms. Negative sizes
        /// are clamped to 0, giving 2156 ms. It always returns true.
        /// </summary>
        public bool GetDeviceChecksumCalcTimeMs(long num_bytes, out int msec)
        {
            num_bytes = Math.Max(0, num_bytes);
            msec = (int)Math.Ceiling(156 + num_bytes * 0.009) + PING_PERIOD_IF_CONNECTED_MS;
            return true;
        }

        #region Abstract Methods Overriding
        protected override bool AnswersPing(SerialPortStream port, int timeout_ms)
        {
            bool answers_ping = false;
            // new uint() is 0, so the echo sends "0" and expects "0" back.
            uint echo_parameter = new uint();
            Command command = new CommandEcho(echo_parameter.ToString());
            try
            {
                Reply reply;
                ReplyEcho typed_reply;
                // Short-circuiting means reply is read only after an Ok transfer. A null comms, a
                // failed transfer, a reply of another type or a different echo string all leave
                // the result false.
                if ((comms != null) && ((comms.MakeTransfer(command, DEFAULT_TIMOUT_MS, DeviceTransactionTimeout.TimeoutType.FromOperationStart, ParseResponse, out reply) == TransactionResult.Ok) &&
                    (reply.GetTypedReply(out typed_reply) && (typed_reply.result_str.Equals(echo_parameter.ToString())))))
                {
                    answers_ping = true;
                }
            }
            catch (Exception e)
            {
                // Any exception during the transfer is reported and counts as no answer.
                ExceptionUtils.ReportProblem(e);
            }
            return answers_ping;
        }
        #endregion
        /// <summary>
        /// Pads the file length up to a multiple of 4 and computes CRC32 over the padded buffer;
        /// e.g. a 10-byte file becomes 12 bytes with two trailing zeros. BitConverter gives
        /// host-order bytes, so on a little-endian host the reversal puts the most significant byte
        /// first. It returns false with an empty checksum if the file is missing, the read falls
        /// short, or anything throws.
        /// </summary>
        protected static bool GetChecksumOfPcFile(string file_path, out byte[] checksum)
        {
            long device_file_length;
            long ideal_file_length = -1;

            FileInfo file_info = new FileInfo(file_path);
            bool success = false;
            checksum = new byte[0];

            try
            {
                if (file_info.Exists)
                {
                    ideal_file_length = file_info.Length;

                    // Waits up to 2 seconds to open the file; any failure here falls into the
                    // catch below.
                    FileStream file_stream = FileSystem.FileUtils.WaitAndOpenFile(file_path, FileAccess.Read, FileShare.Read, new TimeSpan(0, 0, 2));
                    using (file_stream)
                    {
                        device_file_length = ideal_file_length;
                        while (device_file_length % 4 != 0) device_file_length++;

                        byte[] file_array = new byte[device_file_length];
                        for (int byte_idx = (int)ideal_file_length; byte_idx < device_file_length; byte_idx++)
                            file_array[byte_idx] = 0;

                        // A single Read must return the whole file; a shorter read leaves success
                        // false and the checksum empty.
                        if ((file_stream.Seek(0, SeekOrigin.Begin) == 0) && (file_stream.Read(file_array, 0, (int)ideal_file_length) == ideal_file_length))
                        {
                            checksum = BitConverter.GetBytes(Crc32Algorithm.Compute(file_array)).Reverse().ToArray();
                            success = true;
                        }
                    }
                }
            }
            catch
            {
                // Any exception gives false, and checksum keeps the empty array assigned above.
                success = false;
            }
            return success;
        }
        #region Private Methods
        /// <summary>
        /// Each subsystem object receives this device. The disk also gets a watched "device_files"
        /// folder under the application folder, buffer sizes, the root path and the assembly name.
        /// </summary>
        private void InitDevice()
        {
            _sys_info = new SystemInfo(this);
            _wavemon_settings = new WavemonSettings(this);
            _time = new Time(this);
            _measurement_devices = new MeasurementDevices(this);
            _human_interface = new HumanInterface(this);
            _gps_info = new GPS(this);
            _batteries = new Batteries(this);
            _barometer = new Barometer(this);
            _accelerometer = new Accelerometer(this);
            // The last two arguments hand SerialDisk the static CRC routine and the time estimate
            // as callbacks.
            _disk = new SerialDisk(this,
                                   new FileSystem.WatchedFolder(Path.Combine(Corporate.Bravevik.GetAppFolder(), "device_files"), false, ""),
                                   WAVEMON_DEFAULT_IN_BUFFER_SIZE,
                                   WAVEMON_DEFAULT_OUT_BUFFER_SIZE,
                                   WAVEMON_ROOT_PATH,
                                   WAVEMON_COMMANDS_ASSEMBLY_NAME,
                                   GetChecksumOfPcFile,
                                   GetDeviceChecksumCalcTimeMs);
            _fpga = new FPGA(this);
            _log = new Log(this);
            _firmware_updater = new AppUpdater(this);
        }
        #endregion
    }
}
