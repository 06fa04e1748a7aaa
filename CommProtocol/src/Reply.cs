/*
 * Base class for replies, plus the reflection rules that pair each command class with its reply
 * class. A reply class is found by replacing Command with Reply in the command's type name. Before
 * any lookup, CmdAssemblyIsValid checks, once per assembly, that every command declaring a CMD_ID
 * has such a reply with a public constructor, and caches the verdict. GetReplyConstructorByCommand
 * then returns the reply's public constructor taking one string, which parsers such as
 * ReplyRaw.Parse invoke. Replies carry a ReplyType and a validity flag that derived classes set.
 */
using System;
using System.Reflection;
using System.Diagnostics;
using System.Collections.Generic;
using Utils;


namespace CommProtocol
{
    public class Reply : Frame
    {
        #region Static parser validation
        
		/// <summary>
		/// Cache of validation results per assembly, created on first use. Valid and invalid
		/// outcomes are both stored, so each assembly is scanned only once.
		/// </summary>
		protected static Dictionary<Assembly, bool> _validated_cmd_assemblies;
        
        /// <summary>
        /// Example: a class CommandPing that has a CMD_ID needs a class named ReplyPing deriving
        /// from Reply with at least one public instance constructor. Any missing partner makes the
        /// whole assembly invalid, and so does finding no such pair at all. A null assembly throws
        /// instead of returning false.
        /// </summary>
        private static bool CmdAssemblyIsValid(Assembly cmds_assembly)
        {
            bool cmd_assembly_is_valid = false;
            Type cmd_type, reply_type;
            Type[] assembly_types;
            string expected_reply_name;
            bool found_valid_pair;
            int num_pairs_found = 0;

            if (_validated_cmd_assemblies == null) {
                _validated_cmd_assemblies = new Dictionary<Assembly, bool>();
            }
            if (cmds_assembly == null)
            {
                throw new Exception("The assembly received to validate is NULL");
            }
            if (!_validated_cmd_assemblies.TryGetValue(cmds_assembly, out cmd_assembly_is_valid))
            {
                cmd_assembly_is_valid = true;
                assembly_types = cmds_assembly.GetTypes();
                for (int i = 0; cmd_assembly_is_valid && i < assembly_types.Length; i++)
                {
                    cmd_type = assembly_types[i];
                    // Only commands
                    if (cmd_type.IsSubclassOf(typeof(Command)) && CommandClassHasIndividualId(cmd_type))
                    {
                        found_valid_pair = false;
                        // Replace changes every occurrence of Command in the name, not just a
                        // prefix.
                        expected_reply_name = cmd_type.Name.Replace("Command", "Reply");
                        for (int j = 0; !found_valid_pair && j < assembly_types.Length; j++)
                        {
                            reply_type = assembly_types[j];
                            if (reply_type.IsSubclassOf(typeof(Reply)) && string.Compare(reply_type.Name, expected_reply_name) == 0)
                            {
                                if (reply_type.GetConstructors(BindingFlags.Instance | BindingFlags.Public).Length > 0)
                                {
                                    found_valid_pair = true;
                                    num_pairs_found++;
                                }
                            }
                        }
                        if (!found_valid_pair)
                        {
                            DebugUtils.Trace(string.Format("ERROR - Classes {0}/{1} are not correctly defined", cmd_type.Name, expected_reply_name));
                            cmd_assembly_is_valid = false;
                        }
                    }
                }
                if (num_pairs_found <= 0)
                {
                    DebugUtils.Trace(string.Format("ERROR - No command-reply pairs found in assembly {0}", cmds_assembly.FullName));
                    cmd_assembly_is_valid = false;
                }
                _validated_cmd_assemblies.Add(cmds_assembly, cmd_assembly_is_valid);
            }
            return cmd_assembly_is_valid;
        }
        
        private static bool CommandClassHasIndividualId(Type assembly_command_class)
        {
            bool command_has_individual_id = false;
            try
            {

                // FlattenHierarchy also finds a public static CMD_ID inherited from a base class.
                // Any reflection error is swallowed and treated as having no id.
                if (assembly_command_class.GetField("CMD_ID", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy) != null)
                {
                    command_has_individual_id = true;
                }
            }
            catch { }
            return command_has_individual_id;
        }
		#endregion

		public enum ReplyType : int{ Error, Ok, Unknown }
		public ReplyType reply_type { get { return this._reply_type; } }		
		/// <summary>
		/// The initializer value Unknown is replaced by Ok in the constructor, and error replies
		/// set Error afterwards.
		/// </summary>
		protected ReplyType _reply_type = ReplyType.Unknown;
        /// <summary>
        /// Stays false unless a derived constructor sets it, as ReplyRaw does.
        /// </summary>
        protected bool _is_valid;
		
		public bool Is_valid { get { return this._is_valid; } }
		
        public Reply(Syntax syntax) : base(syntax)
        {
			this._reply_type = ReplyType.Ok;
        }

		/// <summary>
		/// Succeeds when this reply's runtime type is T, or when DotNetUtils.IsDerivedClass accepts
		/// the pair. Otherwise out_var is default and false is returned.
		/// </summary>
		public bool GetTypedReply<T>(out T out_var) where T : Reply {
			bool success = false;
			Type this_type = this.GetType();
			if(this_type == typeof(T) || DotNetUtils.IsDerivedClass(typeof(T), this_type)) {
				out_var = (T)this;
				success = true;
			} else {
				out_var = default(T);
			}
			return success;
		}
		
        /// <summary>
        /// If the assembly fails validation, it reports the problem and then throws, so callers see
        /// an exception rather than false. Within a valid assembly it returns the first Reply
        /// subclass with the expected name that has a public constructor taking one string.
        /// Validation only required some public constructor, so a pair can pass validation and
        /// still yield false here. Reflection errors are reported and give false.
        /// </summary>
        protected static bool GetReplyConstructorByCommand(Assembly cmds_assembly, Command cmd, out ConstructorInfo constructor)
        {
            Type[] types = cmds_assembly.GetTypes();
            Type reply_type;
            string expected_reply_class_name;
            bool correct_parser = false;

            constructor = null;

            if (CmdAssemblyIsValid(cmds_assembly))
            {
                try
                {
                    expected_reply_class_name = cmd.GetType().Name.Replace("Command", "Reply");
                    for (int i = 0; !correct_parser && i < types.Length; i++)
                    {
                        reply_type = types[i];
                        if (reply_type.IsSubclassOf(typeof(Reply)) && string.Compare(reply_type.Name, expected_reply_class_name) == 0)
                        {
                            constructor = reply_type.GetConstructor(BindingFlags.Instance | BindingFlags.Public, null, new Type[] { typeof(string) }, null);
                            
							if (constructor != null)
                            {
                                correct_parser = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionUtils.ReportProblem(ex);
                }
            }
            else {
                Exception ex = new Exception(
                        string.Format("ERROR - The provided assembly for commands, {0}, is not well defined - some reply parsers may be missing, some ids repeated", cmds_assembly.FullName)
                    );
                ExceptionUtils.ReportProblem(ex);
                throw ex;
            }
            return correct_parser;
        }
	}
	
}
