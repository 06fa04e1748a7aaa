/*
 * Turns raw text frames into command objects and back. Parse decodes the bytes with the shared
 * SyntaxRaw encoding and keeps only complete CRLF-terminated lines. For the first line whose
 * leading word equals some class's CMD_ID constant, it creates that command class by reflection
 * and passes the remaining words to the class's ParseAndSetParams method if it has one.
 * GetCmdConstructorByStr does the class lookup by scanning the given assembly. ToString goes the
 * other way: it serializes the frame through Frame.GetBytes and decodes it with the same encoding.
 */
using System;
using System.Text;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Collections.Generic;
using Utils;

namespace CommProtocol
{
    public class CommandRaw : Command
    {
        
		#region Handling Syntaxes

		/// <summary>
		/// Lazily created SyntaxRaw shared by every CommandRaw. It is volatile so that a thread
		/// seeing it non-null also sees a fully constructed object. ReplyRaw keeps its own separate
		/// instance, so encoding changes made here do not reach replies.
		/// </summary>
		private static volatile SyntaxRaw _raw_syntax = null;
        private static Object sync_key = new object();

		/// <summary>
		/// Double-checked locking: the unlocked test avoids taking sync_key once the syntax exists.
		/// The second test inside the lock stops two threads that both saw null from building two
		/// instances.
		/// </summary>
		public static SyntaxRaw raw_syntax {
			get {
                if (_raw_syntax == null)
                {
                    lock (sync_key)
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

		#endregion
        
		/// <summary>
		/// The string id is handed to Command, which encodes it into the frame id through the raw
		/// syntax builder.
		/// </summary>
		public CommandRaw(string cmd_id)
            : base(CommandRaw.raw_syntax, cmd_id)
        {
        }
        
		#region Parsing
		/// <summary>
		/// Returns true once a command has been built; result stays null when no complete line
		/// matches a known CMD_ID. Example: a frame of CRLF, PING 1 2, CRLF, ST loses its leading
		/// break and splits into PING 1 2 and ST. ST is dropped because the frame does not end in
		/// CRLF. The code then looks up a class whose CMD_ID is PING and passes the text 1 2 to its
		/// ParseAndSetParams.
		/// </summary>
		public static bool Parse(Assembly cmds_assembly, byte[] data, out Command result)
        {
            bool success = false;
            string textual_frame = raw_syntax.encoding.GetString(data);

            result = null;

            // Remove leading chars
            textual_frame = textual_frame.TrimStart(new char[] { '\r', '\n' });
            while (textual_frame.StartsWith("\r\n"))
            {
                textual_frame = textual_frame.Substring("\r\n".Length);
            }
            // Without any CRLF there is no complete line, so the frame is rejected as incomplete.
            if (textual_frame.Contains("\r\n"))
            {
                List<string> textual_commands = textual_frame.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

                // Unless the frame ends in CRLF, the last piece is a partial line still being
                // received, so it is discarded.
                if (textual_commands.Count > 0 && !textual_frame.EndsWith("\r\n"))
                {
                    textual_commands.RemoveAt(textual_commands.Count - 1);
                }

                // Lines are consumed from the front. After the first match, success is true and
                // the inner loop stops, so only the earliest recognized line produces the result.
                for (; textual_commands.Count > 0; textual_commands.RemoveAt(0))
                {
                    List<string> textual_parameters_aux = textual_commands.First().Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();
                    while (!success && textual_parameters_aux.Count >= 1)
                    {
                        // The first space-separated word is the command id; runs of spaces produce
                        // no empty words.
                        string[] cmd_id_and_params = textual_parameters_aux[0].Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);

                        ConstructorInfo constructor;
                        if (cmd_id_and_params.Length > 0 && !String.IsNullOrEmpty(cmd_id_and_params[0]) && !String.IsNullOrWhiteSpace(cmd_id_and_params[0])
                            && GetCmdConstructorByStr(cmds_assembly, cmd_id_and_params[0], new Type[0], out constructor))
                        {
							// Matched classes need a public parameterless constructor, because the
							// lookup asks for new Type[0].
							result = (Command)constructor.Invoke(new object[]{});

                            if (cmd_id_and_params.Length > 1)
                            {
                                // ParseAndSetParams is optional and found by reflection; a command
                                // without it is still returned, just without parameters.
                                MethodInfo parse_params_method = result.GetType().GetMethod("ParseAndSetParams", new[] { typeof(byte[]) });
                                
								if (parse_params_method != null)
                                {
                                    // Remaining words are rejoined with single spaces, so repeated
                                    // spaces in the input collapse. The text is converted with
                                    // Encoding.Default, not with the syntax encoding.
                                    string textual_params = String.Join(" ", cmd_id_and_params.SubArray(1));
                                    byte[] params_bytes = Encoding.Default.GetBytes(textual_params);

                                    parse_params_method.Invoke(result, new object[] { params_bytes });
                                }
                                success = true;
                            }
                            success = true;
                        }
                        // Dropping the piece just tried lets the loop end when nothing matched.
                        textual_parameters_aux.RemoveAt(0);
                    }
                }
            }
            return success;
        }
        
		/// <summary>
		/// Walks every type in the assembly that derives from Command and reads its constants. It
		/// stops at the first class whose CMD_ID equals cmd_str exactly (case-sensitive) and that
		/// has a public instance constructor with the requested parameter types. A matching class
		/// without such a constructor is traced and the scan continues. Any reflection exception
		/// inside the loop is reported through ExceptionUtils and yields false.
		/// </summary>
		protected static bool GetCmdConstructorByStr(Assembly cmds_assembly, string cmd_str, Type[] parameters, out ConstructorInfo constructor) {
            Type[] types = cmds_assembly.GetTypes();
            bool correct = false;
            constructor = null;
            try
            {
                for (int i = 0; !correct && i < types.Length; i++)
                {
                    Type assembly_class = types[i];
                    // Only commands
                    if (assembly_class.IsSubclassOf(typeof(Command)))
                    {
                        FieldInfo[] string_const_fields = assembly_class.GetConstants();

                        for (int j = 0; !correct && j < string_const_fields.Length; j++)
                        {
                            if (string_const_fields[j].Name.Equals("CMD_ID"))
                            {
                                // CMD_ID is read as a string here; the cast needs the constant to
                                // be string-typed.
                                string command_id = (string)string_const_fields[j].GetRawConstantValue();
                                if (cmd_str == command_id)
                                {
                                    constructor = assembly_class.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, parameters, null);

                                    if (constructor != null)
                                    {
                                        correct = true;
                                    }
                                    else
                                    {
                                        DebugUtils.Trace(string.Format("CommandRaw - Found class associated to {0}, failed to find constructor", command_id));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionUtils.ReportProblem(ex);
            }
            return correct;
        }
        #endregion

        /// <summary>
        /// Returns the empty string when the frame cannot be serialized, for example when the
        /// builder refuses the start or the separators.
        /// </summary>
        public override string ToString()
        {
            byte[] frame_data;
            string command_str = string.Empty;

            if (this.GetBytes(out frame_data))
            {
                command_str = raw_syntax.encoding.GetString(frame_data);
            }
            return command_str;
        }

    }
}
