/*
 * Base for the commands here, extending CommandRaw with two helpers. SetParameter is a guarded way
 * for subclasses to add tagged values. ParseParamsIfEnough splits a raw byte buffer into the
 * space-separated tokens that the ParseAndSetParams methods convert.
 */
using System;
using System.Text;
using CommProtocol;
using WavemonSpecs;

namespace WavemonCommands
{
    public class CommandWavemon : CommandRaw
    {
        public CommandWavemon(string id) : base(id)
        {
            
        }

        /// <summary>
        /// Validation hook for subclasses; CommandDateTimeSet overrides it to require its date-time
        /// pattern.
        /// </summary>
        protected virtual bool ParameterValueIsValid(string parameter)
        {
            return true;
        }
        /// <summary>
        /// A null or empty tag or value, or a value the hook rejects, returns false without adding
        /// anything.
        /// </summary>
        protected bool SetParameter(string param_tag, string param_value)
        {
            bool res = false;
            if (!string.IsNullOrEmpty(param_tag) && !string.IsNullOrEmpty(param_value) && ParameterValueIsValid(param_value)) {
                res = EncodeAndAddParam(param_tag, param_value);
            }
            return res;
        }

        /// <summary>
        /// Decodes with the platform default encoding, trims, then splits on spaces and drops empty
        /// tokens, so " 2  7 " yields two tokens. The result array is set even when the count falls
        /// short.
        /// </summary>
        protected bool ParseParamsIfEnough(byte[] parameters, int expected_count, out string[] result)
        {
            string dec_str = Encoding.Default.GetString(parameters).Trim();
            if (!string.IsNullOrEmpty(dec_str) && !string.IsNullOrWhiteSpace(dec_str)) {
                result = dec_str.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            } else { 
                result = new string[] { };
            } 
            return result.Length >= expected_count;
        }
    }
}
