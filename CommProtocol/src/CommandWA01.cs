/*
 * Command variant for the WA01 syntax: every instance shares one lazily created SyntaxWA01 and
 * carries a single-byte id.
 */
using System;
using Utils;

namespace CommProtocol
{
    public class CommandWA01 : Command
    {
        
		#region Handling Syntaxes

		/// <summary>
		/// Guarded by double-checked locking on sync_key, as in CommandRaw, so at most one
		/// SyntaxWA01 is built.
		/// </summary>
		private static volatile SyntaxWA01 _wa01_syntax = null;
        private static Object sync_key = new object();

		public static SyntaxWA01 wa01_syntax {
			get {
                if (_wa01_syntax == null)
                {
                    lock (sync_key)
                    {
                        if (_wa01_syntax == null)
                        {
                            _wa01_syntax = new SyntaxWA01();
                        }
                    }
                }
                return _wa01_syntax;
            }
		}

		#endregion
        
		/// <summary>
		/// The byte id goes to Command's byte constructor, which encodes it with SetId&lt;byte&gt;.
		/// </summary>
		public CommandWA01(byte cmd_id)
            : base(CommandWA01.wa01_syntax, cmd_id)
        {
        }
        
    }
}
