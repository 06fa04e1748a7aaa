/*
 * Builds the SETSYSTIME request with one date_time_8601 parameter. The validation hook limits that
 * value to the exact "yyyy-MM-dd HH:mm:ss" pattern, so a malformed string from the array
 * constructor adds no parameter.
 */
using CommProtocol;
using System;
using System.Globalization;
using WavemonSpecs;

namespace WavemonCommands
{
	public class CommandDateTimeSet : CommandWithOneParameter 
	{
		public const string CMD_ID = "SETSYSTIME";

        protected const string PARAM_TAG_DATETIME = "date_time_8601";


		/// <summary>
		/// Formatting with the invariant culture and the same pattern the validator checks means a
		/// DateTime argument always passes validation.
		/// </summary>
		public CommandDateTimeSet(DateTime date_time) : base(CMD_ID, PARAM_TAG_DATETIME, date_time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)) {}
        public CommandDateTimeSet(string[] parameters) : base(CMD_ID, PARAM_TAG_DATETIME, parameters) { }


        /// <summary>
        /// Overrides the base check, so SetParameter accepts only "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        protected override bool ParameterValueIsValid(string parameter)
        {
            // An exact match is required, so a 'T' between date and time or fractional seconds is
            // rejected.
            return !string.IsNullOrEmpty(parameter) && DateTime.TryParseExact(parameter, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        }
    }
}
