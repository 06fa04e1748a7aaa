using CommProtocol;

namespace WavemonCalibratorCommands
{
    /// <summary>
    /// Calibrator command
    /// </summary>
    public class CommandWavemonCalibrator: CommandRaw
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id">Command id</param>
        public CommandWavemonCalibrator(string id) : base(id) { }

        /// <summary>
        /// Allows derived class to implement parameter validation methods.
        /// </summary>
        /// <param name="parameter">Parameter val</param>
        /// <returns>False is not valid, true otherwise.</returns>
        protected virtual bool ParameterValueIsValid(string parameter)
        {
            // Base rule accepts every value; derived commands override this to reject values
            // before they are encoded.
            return true;
        }

        /// <summary>
        /// Validates the parameter and sets the command
        /// </summary>
        /// <param name="param_tag">parameter tag</param>
        /// <param name="param_value">parameter value</param>
        /// <returns></returns>
        protected bool SetParameter(string param_tag, string param_value)
        {
            bool return_val = false;
            // An empty tag, an empty value or a rejected value adds nothing and returns false, so
            // the caller can tell the parameter was dropped.
            if (!string.IsNullOrEmpty(param_tag) && !string.IsNullOrEmpty(param_value) && ParameterValueIsValid(param_value))
            {
                // The result of encoding is passed through, so false also covers a failure inside
                // the encoder.
                return_val = this.EncodeAndAddParam(param_tag, param_value);
            }
            return return_val;
        }
    }
}
