namespace WavemonCalibratorCommands
{
    /// <summary>
    /// Reply command base
    /// </summary>
    public class ReplyWavemonCalibrator : CommProtocol.ReplyRaw
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Command reply id</param>
        public ReplyWavemonCalibrator(string id) : base(id) { }
    }
}
