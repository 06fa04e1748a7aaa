/*
 * Defines the syntax objects that own a frame builder, and the raw text syntax with its line
 * delimiters and text encoding.
 */
using System.Text;
using System;

namespace CommProtocol {

    public abstract class Syntax
    {
        protected SyntaxFrameBuilder _builder;

        public SyntaxFrameBuilder builder { get { return this._builder; } }

        protected abstract bool CreateParser();

        /// <summary>
        /// Because this constructor is internal, only types in this assembly can derive from
        /// Syntax. It calls the abstract CreateParser, which runs before the derived constructor
        /// body, so the builder must be created there. A false return or a null builder throws.
        /// </summary>
        internal Syntax()
        {
            if (!this.CreateParser() || this._builder == null)
            {
                throw new Exception("CreateParser() is not correctly implemented in a derived class");
            }
        }
    }
	
    public class SyntaxRaw : Syntax
    {
        public const string REPLY_LINE_BREAK = "\n";
        public const string REPLY_END = "\r\n";
        /// <summary>
        /// Frames and replies both end with CRLF, while a bare line feed separates lines inside one
        /// reply.
        /// </summary>
        public const string FRAME_END = REPLY_END;

		public Encoding encoding { get { return this._encoding; } }
		protected Encoding _encoding = System.Text.Encoding.UTF8;

        public SyntaxRaw()
        {
        }

        /// <summary>
        /// Always reports success; the change affects only this instance.
        /// </summary>
        public bool SetEncoding(Encoding new_encoding) {
			this._encoding = new_encoding;
			return true;
		}

		protected override bool CreateParser() {
			this._builder = new SyntaxRawFrameBuilder(this);
			return true;
		} 
	}
}
