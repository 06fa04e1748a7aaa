/*
 * Defines command framing: tag byte 0x43, a one-byte command id, no separators and no parameter
 * encoding, then a one-byte checksum. SyntaxWA01 supplies SyntaxWA01FrameBuilder through
 * CreateParser, and the base classes call the builder's overrides to assemble a frame.
 */
namespace CommProtocol
{
    public class SyntaxWA01 : Syntax
    {
        public  const byte TAG_CMD = 0x43;

        public SyntaxWA01()
        { 
        }

        protected override bool CreateParser()
        {
            // Stores the builder in the base class field that the base Syntax reads.
            _builder = new SyntaxWA01FrameBuilder(this);
            return true;
        }
    }

    internal class SyntaxWA01FrameBuilder : SyntaxFrameBuilder
    {
        protected SyntaxWA01 syntax_wa01
        {
            get { return (SyntaxWA01)_syntax; }
        }
        public SyntaxWA01FrameBuilder(SyntaxWA01 syntax)
            : base(syntax)
        { 
        }

        public override bool GetStart(out byte[] data)
        {
            data = new byte[1];
            data[0] = SyntaxWA01.TAG_CMD;
            return true;
        }

        /// <summary>
        /// Parameters are unsupported, so the call always reports failure with empty data.
        /// </summary>
        public override bool EncodeParameter(string tag, string value, out byte[] data)
        {
            data = new byte[0];
            return false;
        }

        public override bool DecodeParameterFromBytes(string tag, byte[] bytes, out string parameter)
        {
            parameter = string.Empty;
            return false;
        }

        public override bool GetIdBytes<T>(T value, out byte[] data)
        {
            data = new byte[1];
            // Unboxing succeeds only when T boxes to a byte; any other type throws
            // InvalidCastException.
            data[0] = (byte)(object)value;
            return true;
        }

        /// <summary>
        /// The checksum is the byte sum of the whole frame so far, wrapping modulo 256, matching
        /// the check on replies; e.g. 43 05 gives 0x48.
        /// </summary>
        public override bool GetEnd(byte[] frame_without_end, out byte[] closing_data)
        {
            bool result = false;
            closing_data = new byte[0];

            if (frame_without_end != null)
            {
                byte checksum = 0;
                foreach (byte b in frame_without_end)
                    checksum += b;
                closing_data = new byte[1] { checksum };
                result = true;
            }
            return result;
        }
        /// <summary>
        /// Returns true with no bytes, so the id and the parameters sit next to each other.
        /// </summary>
        public override bool GetSeparatorBetweenIdAndParams(out byte[] separator)
        {
            separator = new byte[0];
            return true;
        }
        public override bool GetSeparatorBetweenParams(out byte[] separator)
        {
            separator = new byte[0];
            return true;
        }
    }
}
