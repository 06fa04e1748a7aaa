/*
 * Defines the generic frame model used by commands and replies. A Frame holds encoded id bytes and
 * an ordered list of tag/byte-array parameters. Every conversion between typed values and bytes is
 * delegated to the Syntax's builder: the EncodeAndAdd methods encode and then store, and the
 * GetParam methods copy out and then decode. GetBytes assembles the start marker, id, separators
 * and parameters in list order, then appends whatever end marker the builder produces for that
 * body. Tags are matched case-insensitively and must be unique; Command adds id handling plus
 * reflection over a CMD_ID constant.
 */
using Utils;
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace CommProtocol {
    #region Main frame abstract classes
    public abstract class Frame {
        
		/// <summary>
		/// Encoded id; it starts empty, and an empty id also suppresses the id separator in
		/// GetBytes.
		/// </summary>
		protected byte[] _id;

        protected Syntax _syntax;
        public Syntax syntax { get { return this._syntax; } }
		
		/// <summary>
		/// List order is wire order. Positional adds may leave placeholders that have an empty tag
		/// and empty data.
		/// </summary>
		protected List<KeyValuePair<string, byte[]>> _parameters;
        
		protected Frame(Syntax syntax) {
			this._syntax = syntax;
			this._id = new byte[0];
			this._parameters = new List<KeyValuePair<string, byte[]>>();
        }

        /// <summary>
        /// Encodes the id through the builder directly into _id and returns the builder's result.
        /// </summary>
        public virtual bool SetId<T>(T value)
        {
            return this._syntax.builder.GetIdBytes<T>(value, out this._id);
        }


		#region Get Parameter value
		/// <summary>
		/// Every GetParam overload works the same way: it looks the tag up case-insensitively,
		/// decodes through the builder, and leaves a fixed default in the out value on failure. The
		/// defaults are an empty string here, MinValue for DateTime and int, 0 for the unsigned
		/// types, NaN for floating point and false for bool. Only the false return reliably signals
		/// failure, since a default can also be a real value.
		/// </summary>
		public bool GetParam(string tag, out string parameter) {
			bool success = false;
            parameter = string.Empty;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
				success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
		}

        public bool GetParam(string tag, out DateTime parameter)
        {
            bool success = false;
            parameter = DateTime.MinValue;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
        }

		public bool GetParam(string tag, out bool parameter) {
			bool success = false;
            parameter = false;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
        }

		public bool GetParam(string tag, out int parameter) {
			bool success = false;
            parameter = int.MinValue;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
		}

		public bool GetParam(string tag, out uint parameter)
        {
			bool success = false;
            parameter = 0;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
		}

		public bool GetParam(string tag, out ulong parameter)
        {
			bool success = false;
            parameter = 0;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
		}

		public bool GetParam(string tag, out float parameter)
        {
			bool success = false;
            parameter = float.NaN;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
        }

		public bool GetParam(string tag, out double parameter)
        {
			bool success = false;
            parameter = double.NaN;
            byte[] parameter_bytes;
            if (this.GetParamBytes(tag, out parameter_bytes))
            {
                success = this._syntax.builder.DecodeParameterFromBytes(tag, parameter_bytes, out parameter);
            }
            return success;
        }
		
        /// <summary>
        /// Returns a copy of the first entry whose tag matches ignoring case, so callers can modify
        /// the array without changing the stored parameter. param_bytes is null when the tag is not
        /// found.
        /// </summary>
        public bool GetParamBytes(string tag, out byte[] param_bytes)
        {
            bool success = false;
            param_bytes = null;
			for (int i = 0; !success && i < this._parameters.Count; i++) {
				if(string.Compare(this._parameters[i].Key, tag, ignoreCase:true) == 0){
					param_bytes = new byte[this._parameters[i].Value.Length];
                    this._parameters[i].Value.CopyTo(param_bytes, 0);
					success = true;
				}
			}
            return success;
        }

        /// <summary>
        /// Indexing counts placeholders too. An out-of-range index returns false and null rather
        /// than throwing.
        /// </summary>
        public bool GetParamBytes(int index, out byte[] param_bytes)
        {
            bool success = false;
            param_bytes = null;
			if (index >= 0 && index < this._parameters.Count)
            {
				param_bytes = new byte[this._parameters[index].Value.Length];
                this._parameters[index].Value.CopyTo(param_bytes, 0);
                success = true;
            }
            return success;
        }
		#endregion

		#region Encoding parameters
		/// <summary>
		/// Each EncodeAndAddParam overload returns false if the builder cannot encode the value or
		/// if the tag is already present; nothing is stored in either case.
		/// </summary>
		public bool EncodeAndAddParam(string tag, DateTime value ){
			byte[] parameter;
			bool success = false;
			if(this._syntax.builder.EncodeParameter(tag, value, out parameter)) {
				success = AddParameter(tag, parameter);
			}
			return success;
		}

		public bool EncodeAndAddParam(string tag, int value ){
			byte[] parameter;
			bool success = false;
			if(this._syntax.builder.EncodeParameter(tag, value, out parameter)) {
				success = AddParameter(tag, parameter);
			}
			return success;
		}

		public bool EncodeAndAddParam(string tag, float value ){
			byte[] parameter;
			bool success = false;
			if(this._syntax.builder.EncodeParameter(tag, value, out parameter)) {
				success = AddParameter(tag, parameter);
			}
			return success;
		}

		public bool EncodeAndAddParam(string tag, string value ){
			byte[] parameter;
			bool success = false;
			if(this._syntax.builder.EncodeParameter(tag, value, out parameter)) {
				success = AddParameter(tag, parameter);
			}
			return success;
		}

		public bool EncodeAndAddParam(string tag, bool value ){
			byte[] parameter;
			bool success = false;
			if(this._syntax.builder.EncodeParameter(tag, value, out parameter)) {
				success = AddParameter(tag, parameter);
			}
			return success;
		}
		
		/// <summary>
		/// Appends at the end and rejects a tag already present in any letter case. Once a
		/// placeholder exists, an empty tag also counts as present.
		/// </summary>
		public bool AddParameter(string tag, byte[] data) {
			bool success = false;
            if (!this.ParameterAlreadyExists(tag))
            {
                this._parameters.Add(new KeyValuePair<string, byte[]>(tag, data));
                success = true;
            }
            return success;
        }
		
		
		/// <summary>
		/// The AtPosition overloads encode first and only then try to place the value; the
		/// &amp;&amp; skips placement when encoding fails.
		/// </summary>
		public bool EncodeAndAddParamAtPosition(string tag, float value, int position ){
			byte[] parameter;
			return this._syntax.builder.EncodeParameter(tag, value, out parameter)
				&& AddParamAtPosition(tag, parameter, position);
		}

		public bool EncodeAndAddParamAtPosition(string tag, int value, int position ){
			byte[] parameter;
			return this._syntax.builder.EncodeParameter(tag, value, out parameter)
				&& AddParamAtPosition(tag, parameter, position);
		}

		public bool EncodeAndAddParamAtPosition(string tag, string value, int position ){
			byte[] parameter;
			return this._syntax.builder.EncodeParameter(tag, value, out parameter)
				&& AddParamAtPosition(tag, parameter, position);
		}

		public bool EncodeAndAddParamAtPosition(string tag, DateTime value, int position ){
			byte[] parameter;
			return this._syntax.builder.EncodeParameter(tag, value, out parameter)
				&& AddParamAtPosition(tag, parameter, position);
		}

		/// <summary>
		/// Gaps before the position are filled with empty placeholders that carry an empty tag.
		/// Those placeholders can later be filled by adds at their position.
		/// </summary>
		public bool AddParamAtPosition(string tag, byte[] data, int position) {
			// Example: with one stored parameter and position 3, two placeholders are appended so
			// the count becomes 3, and the new parameter lands at index 3.
			bool success = false;
            if (!this.ParameterAlreadyExists(tag))
            {
                while(position > this._parameters.Count)
                {
                    this._parameters.Add(new KeyValuePair<string, byte[]>(string.Empty, new byte[0]));
                }
                if (position == this._parameters.Count)
                {
                    this._parameters.Add(new KeyValuePair<string, byte[]>(tag, data));
                    success = true;
                }
                else if (position < this._parameters.Count)
                {
                    // An existing slot is reused only when its data is empty. That covers
                    // placeholders and also any real parameter encoded to zero bytes; otherwise
                    // false is returned and the list is unchanged.
                    if (this._parameters[position].Value.Length == 0) { 
                        // If the expand has no length then we can add the argument there
                        this._parameters.RemoveAt(position);
                        this._parameters.Insert(position, new KeyValuePair<string, byte[]>(tag, data));
                        success = true;
                    }
                }
            }
            return success;
        }
		#endregion

		#region Get commands as bytes
        /// <summary>
        /// Builds the frame in two passes: first it sums the lengths, then it copies into one
        /// exactly sized array, so both loops must stay in step. Example: a 1-byte start, a 2-byte
        /// id, 1-byte separators and parameters of 3 and 4 bytes give 1+2+1+3+1+4 = 12 bytes before
        /// the end marker. Returns false with an empty array if any builder call fails.
        /// </summary>
        public bool GetBytes(out byte[] result)
        {
            bool byte_were_loaded = false;
            byte[] closing_data, frame_data;
            int frame_length = 0;
            byte[] opening_data, id_separator, param_separator;

            int ind = 0;
            result = new byte[0];

            if (this._syntax.builder.GetStart(out opening_data)
                    && this._syntax.builder.GetSeparatorBetweenIdAndParams(out id_separator)
                    && this._syntax.builder.GetSeparatorBetweenParams(out param_separator))
            {

                frame_length += opening_data.Length;
                frame_length += this._id.Length;
                for (int i = 0; i < this._parameters.Count; i++)
                {
					// The first parameter is preceded by the id separator only if an id exists.
					// Later parameters always get a parameter separator, even placeholders that
					// contribute no data.
					if (i == 0) {
						if(this._id.Length != 0)
							frame_length += id_separator.Length;
					} else
						frame_length += param_separator.Length;
                    frame_length += this._parameters[i].Value.Length;
                }

                frame_data = new byte[frame_length];
                opening_data.CopyTo(frame_data, ind);
                ind += opening_data.Length;
                if (this._id.Length != 0)
                {
                    this._id.CopyTo(frame_data, ind);
                    ind += this._id.Length;
                }
                for (int i = 0; i < this._parameters.Count; i++)
                {
                    if (i == 0)
                    {
						if(this._id.Length != 0){
							id_separator.CopyTo(frame_data, ind);
							ind += id_separator.Length;
						}
                    }
                    else
                    {
                        param_separator.CopyTo(frame_data, ind);
                        ind += param_separator.Length;
                    }
                    this._parameters[i].Value.CopyTo(frame_data, ind);
                    ind += this._parameters[i].Value.Length;
                }
                // The end marker is produced from the assembled body, which is passed to the
                // builder.
                if (this._syntax.builder.GetEnd(frame_data, out closing_data))
                {
                    result = new byte[frame_data.Length + closing_data.Length];
                    frame_data.CopyTo(result, 0);
                    closing_data.CopyTo(result, frame_data.Length);
                    byte_were_loaded = true;
                }
            }
            return byte_were_loaded;
        }
		#endregion

        #region Helper methods

		/// <summary>
		/// Removes only the first case-insensitive match. Deleting an empty tag removes the first
		/// placeholder and shifts every later parameter one position down.
		/// </summary>
		public bool DeleteParam(string tag)
        {
			bool success = false;
            for (int i = 0; !success && i < this._parameters.Count; i++) {
                if (string.Compare(this._parameters[i].Key, tag, ignoreCase: true) == 0)
                {
                    this._parameters.RemoveAt(i);
                    success = true;
                }
            }
            return success;
        }

        /// <summary>
        /// Case-insensitive, so Msg and msg count as the same tag.
        /// </summary>
        public bool ParameterAlreadyExists(string tag)
        {
            bool success = false;
            for (int i = 0; !success && i < this._parameters.Count; i++)
            {
                if (string.Compare(this._parameters[i].Key, tag, ignoreCase: true) == 0)
                {
                    success = true;
                }
            }
            return success;
        }
        
		#endregion
	}
	
	
    #endregion

    #region Commands 
    /// <summary>
    /// Concrete base for commands. The id may be given as text or as one byte, and the matching
    /// SetId overload encodes it.
    /// </summary>
    public class Command : Frame
    {
        public Command(Syntax syntax, string cmd_id)
            : base(syntax)
        {
            // SetId's result is not checked, so construction succeeds even if the builder refuses
            // the id.
            this.SetId<string>(cmd_id);
        }

        public Command(Syntax syntax, byte cmd_id)
            : base(syntax)
        {
            this.SetId<byte>(cmd_id);
        }

        /// <summary>
        /// Reads the CMD_ID constant of the runtime class by reflection rather than decoding _id.
        /// Returns false with an empty string when no CMD_ID constant is found.
        /// </summary>
        public bool GetStrId(out string cmd_id)
        {
            bool success = false;
            cmd_id = string.Empty;
            FieldInfo[] string_const_fields = this.GetType().GetConstants();

            for (int i = 0; !success && i < string_const_fields.Length; i++) {
                if (string_const_fields[i].Name.Equals("CMD_ID")) {
                    cmd_id = (string)string_const_fields[i].GetRawConstantValue();
                    success = true;
                }
            }
            return success;
        }
    }

    #endregion
}
