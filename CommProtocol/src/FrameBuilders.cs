/*
 * Converts typed parameter values to and from the byte pieces that a frame is built from. The
 * abstract base declares string-level hooks for the start, id, separators, end, and string encode
 * and decode. On top of these it adds typed overloads. Each typed encoder formats its value as
 * text and passes it to the string EncodeParameter, and each typed decoder calls the string
 * DecodeParameterFromBytes and then parses the text. The raw builder implements the hooks with the
 * syntax's text encoding: an empty start, a single space for both separators, and a fixed end.
 * Frame.GetBytes asks the builder for the start, separators and end, while Frame's GetParam and
 * EncodeAndAddParam overloads go through the typed methods here.
 */
using System;
using System.Text;
using System.Globalization;

namespace CommProtocol {
    
	/// <summary>
	/// Turns typed values into the byte pieces of a frame and back again. Each piece reports
	/// success as a bool rather than throwing.
	/// </summary>
	public abstract class SyntaxFrameBuilder { 
		
		/// <summary>
		/// Set once by the constructor; subclasses cast it to their own syntax type, as syntax_raw
		/// does.
		/// </summary>
		protected Syntax _syntax;
        
		#region Abstract encoding methods
        public abstract bool GetStart(out byte[] data);


		/// <summary>
		/// The raw builder turns the id into text with ToString before encoding it.
		/// </summary>
		public abstract bool GetIdBytes<T>(T value, out byte[] data);
		
        public abstract bool GetSeparatorBetweenIdAndParams(out byte[] separator);
		

		public abstract bool EncodeParameter(string tag, string value, out byte[] data);
		
		public abstract bool DecodeParameterFromBytes(string tag, byte[] bytes, out string parameter);
        
		public abstract bool GetSeparatorBetweenParams(out byte[] separator);
        

        /// <summary>
        /// Receives the finished frame without its end bytes, so an implementation can derive the
        /// end from the content.
        /// </summary>
        public abstract bool GetEnd(byte[] frame_without_end, out byte[] closing_data);
		#endregion
		
		#region Concrete decoding methods
		/// <summary>
		/// Because the constructor is internal, only types in this assembly can derive from the
		/// builder.
		/// </summary>
		internal SyntaxFrameBuilder(Syntax syntax) {
			this._syntax = syntax;
		}
		#endregion

		#region Encoding standard values 
        public virtual bool EncodeParameter(string tag, float value, out byte[] data)
        {
            // Uses the invariant culture so the decimal point is always ".", which matches the
            // decoder.
            return this.EncodeParameter(tag, value.ToString(CultureInfo.InvariantCulture), out data);
        }
        
		public virtual bool EncodeParameter(string tag, int value, out byte[] data)
        {
            // Uses the current culture. A culture with a different minus sign would not be read
            // back by int.TryParse in the same way.
            return this.EncodeParameter(tag, value.ToString(), out data);
        }

        public virtual bool EncodeParameter(string tag, bool value, out byte[] data)
        {
            // Writes true as "1" and false as "0" through the int overload, and the bool decoder
            // accepts both.
            return this.EncodeParameter(tag, (value ? 1 : 0), out data);
        }

        public virtual bool EncodeParameter(string tag, DateTime value, out byte[] data)
        {
            // Written in a fixed format, but the DateTime decoder uses culture-sensitive TryParse
            // rather than ParseExact.
            return this.EncodeParameter(tag, value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture), out data);
        }
        #endregion

        #region Decoding standard values
        /// <summary>
        /// No leading or trailing whitespace or group separators are allowed. For example, "-1.5e3"
        /// parses to -1500, but " 1.5" fails.
        /// </summary>
        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out float parameter)
        {
            bool success = false;
            parameter = float.NaN;
            string parameter_str;
            // NaN is kept only when the string decode fails; if the text is found but does not
            // parse, TryParse sets the out value to 0.
            if (DecodeParameterFromBytes(tag, bytes, out parameter_str)
                    && float.TryParse(parameter_str, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out parameter))
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Unlike the float overload, exponents are not allowed, so "1e3" gives false.
        /// </summary>
        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out double parameter)
        {
            bool success = false;
            parameter = double.NaN;
            string parameter_str;
            if (DecodeParameterFromBytes(tag, bytes, out parameter_str)
                    && double.TryParse(parameter_str, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parameter))
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Uses the default integer style and the current culture. A leading minus, as in "-1",
        /// makes TryParse fail and sets the value to 0.
        /// </summary>
        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out uint parameter)
        {
            bool success = false;
            parameter = 0;
            string parameter_str;
            if (DecodeParameterFromBytes(tag, bytes, out parameter_str) && uint.TryParse(parameter_str, out parameter))
            {
                success = true;
            }
            return success;
        }

        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out int parameter)
        {
            bool success = false;
            // The default value when decoding fails is int.MinValue, not 0.
            parameter = int.MinValue;
            string parameter_str;
            // If the text is found but does not parse, int.TryParse overwrites the out value with
            // 0, so int.MinValue remains only when the string decode itself fails.
            if (DecodeParameterFromBytes(tag, bytes, out parameter_str) && int.TryParse(parameter_str, out parameter))
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Same rules as the uint overload: no sign, current culture, and 0 on failure.
        /// </summary>
        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out ulong parameter)
        {
            bool success = false;
            parameter = 0;
            string parameter_str;
            if (DecodeParameterFromBytes(tag, bytes, out parameter_str) && ulong.TryParse(parameter_str, out parameter))
            {
                success = true;
            }
            return success;
        }

        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out DateTime result)
        {
            bool success = false;
            result = DateTime.MinValue;
            string parameter;
            // TryParse uses the current culture, so text written by the encoder as "2000-01-31
            // 13:05:00" is read by culture rules rather than by that exact pattern. On failure,
            // the result is DateTime.MinValue.
            if (DecodeParameterFromBytes(tag, bytes, out parameter) && DateTime.TryParse(parameter, out result))
            {
                success = true;
            }
            return success;
        }

        public virtual bool DecodeParameterFromBytes(string tag, byte[] bytes, out bool result)
        {
            bool success = false;
            result = false;
            string parameter;
            if (DecodeParameterFromBytes(tag, bytes, out parameter))
            {
                try
                {
                    // The match ignores case. Any text outside both lists gives false, with the
                    // result left as false.
                    if (string.Compare(parameter, "1", true) == 0 
                            || string.Compare(parameter, "Y", true) == 0
                            || string.Compare(parameter, "Yes", true) == 0
                            || string.Compare(parameter, "OK", true) == 0
                            || string.Compare(parameter, "Done", true) == 0
                            || string.Compare(parameter, "true", true) == 0)
                    {
                        result = true;
                        success = true;
                    }
                    else if (string.Compare(parameter, "0", true) == 0
                            || string.Compare(parameter, "N", true) == 0
                            || string.Compare(parameter, "No", true) == 0
                            || string.Compare(parameter, "ERROR", true) == 0
                            || string.Compare(parameter, "Fail", true) == 0
                            || string.Compare(parameter, "false", true) == 0)
                    {
                        result = false;
                        success = true;
                    }
                }
                catch
                {
                    success = false;
                }
            }
            return success;
        }
        #endregion 
	}

    public class SyntaxRawFrameBuilder : SyntaxFrameBuilder {

        /// <summary>
        /// The cast holds because the only constructor takes a SyntaxRaw.
        /// </summary>
        protected SyntaxRaw syntax_raw { get { return (SyntaxRaw)this._syntax; } }

		public SyntaxRawFrameBuilder(SyntaxRaw syntax) : 
            base(syntax) { }

        #region Encoding
        
        /// <summary>
        /// The raw frame has no opening bytes, so it starts directly with the id, or with the first
        /// parameter when the id is empty.
        /// </summary>
        public override bool GetStart(out byte[] data) {
			data = new byte[0];
            return true;
		}

        public override bool EncodeParameter(string tag, string value, out byte[] data)
        {
            bool success = false;
            try {
                // A null value throws here and gives false with null data. The tag is ignored.
                data = syntax_raw.encoding.GetBytes(value.ToString());
                success = true;
            }
            catch {
                data = null;
                success = false;
            }
            return success;
        }

        public override bool DecodeParameterFromBytes(string tag, byte[] bytes, out string parameter)
        {
            bool success = false;
            try
            {
                // Encoding.GetString throws on null bytes, which the catch turns into an empty
                // string and false.
                parameter = syntax_raw.encoding.GetString(bytes);
                success = true;
            }
            catch
            {
                parameter = string.Empty;
                success = false;
            }
            return success;
        }

		public override bool GetIdBytes<T>(T value, out byte[] data) {
			// A byte id of 65 becomes the text "65", not the single byte 65, because the value
			// goes through ToString.
			data = syntax_raw.encoding.GetBytes(value.ToString());
            return true;
		}

        public override bool GetEnd(byte[] frame_without_end, out byte[] closing_data)
        {
            // Always CRLF, whatever the frame content, so every raw frame ends in exactly one
            // CRLF.
            closing_data = syntax_raw.encoding.GetBytes(SyntaxRaw.REPLY_END);
            return true;
        }

        public override bool GetSeparatorBetweenIdAndParams(out byte[] separator)
        {
            // The id separator and the parameter separator are the same space, so parameter
            // boundaries cannot be told apart from spaces inside parameter values.
            return this.GetWhiteSpaceBytes(out separator);
        }

        public override bool GetSeparatorBetweenParams(out byte[] separator)
        {
            return this.GetWhiteSpaceBytes(out separator);
        }

        /// <summary>
        /// The space is encoded with the syntax's encoding, so its length depends on that encoding:
        /// one byte in UTF-8, two in UTF-16.
        /// </summary>
        private bool GetWhiteSpaceBytes(out byte[] white_space) {
            white_space = syntax_raw.encoding.GetBytes(" ");
			return true;
		}
        #endregion
    }
}
