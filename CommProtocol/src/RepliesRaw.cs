/*
 * Reply side of the raw text protocol. ReplyRaw.Parse decodes a received frame with its own lazily
 * created SyntaxRaw, takes the last complete line, and keeps the text before that line's first
 * line feed. That text becomes either a ReplyRawError or the constructor argument of the reply
 * class paired with the original command, located by Reply.GetReplyConstructorByCommand. Equality
 * compares syntax and parameter bytes, and ToString serializes through Frame.GetBytes.
 */
using System;
using System.Text;
using System.Reflection;
using Utils;

namespace CommProtocol
{
    public class ReplyRaw : Reply
    {
        /// <summary>
        /// Same double-checked lazy creation as CommandRaw, but this is a separate SyntaxRaw
        /// instance, so the two can carry different encodings.
        /// </summary>
        public static SyntaxRaw raw_syntax {
			get {
                if (_raw_syntax == null)
                {
                    lock (_sync_key)
                    {
                        if (_raw_syntax == null)
                        {
                            _raw_syntax = new SyntaxRaw();
                        }
                    }
                }
                return _raw_syntax;
            }
		}
        private static volatile SyntaxRaw _raw_syntax = null;
        private static Object _sync_key = new object();

        public string cmd_id { get { return this._cmd_id; } }
        private string _cmd_id = string.Empty;
        
        /// <summary>
        /// Only the text is kept, and this constructor does not set the frame id bytes. The
        /// validity flag comes from StringUtils.IsAsciiAndLineBreaksOnly applied to the id.
        /// </summary>
        public ReplyRaw(string cmd_id)
            : base(raw_syntax)
        {
            this._cmd_id = cmd_id;
            this._is_valid = StringUtils.IsAsciiAndLineBreaksOnly(this._cmd_id);
        }

        /// <summary>
        /// Two replies are equal when their syntaxes are equal and they hold the same number of
        /// parameters with byte-identical data in the same order. Tags, cmd_id and the runtime
        /// subclass are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            ReplyRaw other = obj as ReplyRaw;
            bool equals = false;
            if (other != null)
            {
                equals = other._syntax.Equals(this._syntax)
                            && other._parameters.Count == this._parameters.Count;
                for (int i = 0; equals && i < other._parameters.Count; i++)
                {
                    equals &= Utils.Arrays.ByteArraysAreEqual(other._parameters[i].Value, this._parameters[i].Value);
                }
            }
            return equals;
        }

        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        #region Parsing
        
        public override string ToString()
        {
            byte[] frame_data;
            string descrip_str = string.Empty;

            if (this.GetBytes(out frame_data))
            {
                descrip_str = ((SyntaxRaw)this._syntax).encoding.GetString(frame_data);
            }
            return descrip_str;
        }
        
        /// <summary>
        /// Example: the text OK 12, a line feed, extra, CRLF is cut at its last CRLF and split into
        /// one line. That line is then split on line feeds, so OK 12 is passed to the reply
        /// constructor. Returns false with result null when no CRLF appears after the first
        /// character, when the last line holds only line feeds, or when the reply class or its
        /// string constructor is missing.
        /// </summary>
        public static bool Parse(Assembly cmds_assembly, Command original_cmd, byte[] data, out Reply result)
        {
            bool success = false;
            string textual_frame = raw_syntax.encoding.GetString(data);
            
            result  = null;
            // Only text before the final CRLF counts; a CRLF at index 0 leaves nothing and the
            // parse fails.
            int index_ = textual_frame.LastIndexOf("\r\n");
            // Remove frame ending

            if (index_ > 0)
            {
                textual_frame = textual_frame.Substring(0, index_);
                string[] textual_commands = textual_frame.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                int index_last_reply = textual_commands.Length - 1;
                if (index_last_reply >= 0)
                {
                    // Earlier complete lines are ignored; only the most recent line is used.
                    string  reply_line = textual_commands[index_last_reply];
                    index_last_reply--;
                    if (reply_line.Length > 0)
                    {
                        string[] reply_lines = reply_line.Split(new string[] { SyntaxRaw.REPLY_LINE_BREAK }, StringSplitOptions.RemoveEmptyEntries);

                        if (reply_lines.Length >= 1)
                        {
                            // The ERROR test looks at the start of the whole trimmed frame, not at
                            // the chosen line.
                            if (textual_frame.StartsWith("ERROR"))
                            {
                                result = new ReplyRawError(reply_lines[0]);
                                success = true;
                            }
                            else
                            {
                                ConstructorInfo constructor;
                                // Throws, rather than returning false, if the assembly fails
                                // command/reply pairing validation.
                                if (Reply.GetReplyConstructorByCommand(cmds_assembly, original_cmd, out constructor))
                                {
                                    result = (Reply)constructor.Invoke(new object[] { reply_lines[0] });
                                    success = true;
                                }
                            }
                        }
                    }
                }
            }
            return success;
        }
		
        /// <summary>
        /// Splits on spaces, ignoring runs of them, and reports whether at least
        /// expected_num_parameters words exist. Null or empty text returns false with an empty
        /// array, even when zero parameters are expected.
        /// </summary>
        protected bool SplitParametersIfEnough(string text, int expected_num_parameters, out string[] parameters_out)
        {
            char[] separators = new char[1] { ' ' };

            bool enough_parameters = false;
            parameters_out = new string[0];
            
            if (!string.IsNullOrEmpty(text))
            {
                parameters_out = text.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                enough_parameters = parameters_out.Length >= expected_num_parameters;
            }
            return enough_parameters;
        }
        #endregion
    }

    /// <summary>
    /// Error reply whose text is stored under the msg tag.
    /// </summary>
    public class ReplyRawError : ReplyRaw {
        public ReplyRawError(string text)
            : base("ERROR")
        {
            this.EncodeAndAddParam("msg", text);
            // Set after the base constructor, which marks every reply Ok.
            this._reply_type = ReplyType.Error;
        }
    }
}
