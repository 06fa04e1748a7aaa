using CommProtocol;

namespace WavemonCalibratorCommands
{
    /// <summary>
    /// get calibration data command
    /// </summary>
    public class CommandGetCalibrationData : CommandWavemonCalibrator
    {
        /// <summary>
        /// Subsystem id
        /// </summary>
        public const string CMD_ID = "CAL_DATA_GET";

        /// <summary>
        /// Constructor
        /// </summary>
        public CommandGetCalibrationData() : base(CommandGetCalibrationData.CMD_ID) { }
    }
}
