/*
 * Computes CRC-32 checksums with sixteen 256-entry lookup tables, so one loop pass consumes 16
 * bytes. The constructor fills the tables from a reflected polynomial through Init. Append then
 * folds a byte range into a running CRC. SafeProxy uses the standard CRC-32 polynomial; SafeProxyC
 * refills the tables with the CRC-32C one.
 */
namespace Force.Crc32
{
	/// <summary>
	/// Proxy crc32b use
	/// </summary>
	internal class SafeProxy
	{
		private const uint Poly = 0xedb88320;

		private readonly uint[] _table = new uint[16 * 256];

		internal SafeProxy()
		{
			Init(Poly);
		}

		protected void Init(uint poly)
		{
			var table = _table;
			for (uint i = 0; i < 256; i++)
			{
				var res = i;
				for (var t = 0; t < 16; t++)
				{
					for (var k = 0; k < 8; k++) res = (res & 1) == 1 ? poly ^ (res >> 1) : (res >> 1);
					// Table t is the byte table advanced by t further zero bytes, because each
					// pass of t runs eight more shift steps; t = 0 is the ordinary byte-at-a-time
					// table.
					table[(t * 256) + i] = res;
				}
			}
		}

		public uint Append(uint crc, byte[] input, int offset, int length)
		{
			// The CRC is inverted here and again on return, so a previous result passed as crc
			// continues the same checksum and 0 starts a new one.
			var crcLocal = uint.MaxValue ^ crc;

			var table = _table;
			while (length>=16)
			{
				var a = table[(3 * 256) + input[offset + 12]]
					^ table[(2 * 256) + input[offset + 13]]
						^ table[(1 * 256) + input[offset + 14]]
							^ table[(0 * 256) + input[offset + 15]];

				var b = table[(7 * 256) + input[offset + 8]]
					^ table[(6 * 256) + input[offset + 9]]
						^ table[(5 * 256) + input[offset + 10]]
							^ table[(4 * 256) + input[offset + 11]];

				var c = table[(11 * 256) + input[offset + 4]]
					^ table[(10 * 256) + input[offset + 5]]
						^ table[(9 * 256) + input[offset + 6]]
							^ table[(8 * 256) + input[offset + 7]];

				// Only the block's first four bytes mix with the current CRC; they use the most
				// advanced tables because they lie farthest from the block's end.
				var d = table[(15 * 256) + ((byte)crcLocal ^ input[offset + 0])]
					^ table[(14 * 256) + ((byte)(crcLocal >> 8) ^ input[offset + 1])]
						^ table[(13 * 256) + ((byte)(crcLocal >> 16) ^ input[offset + 2])]
							^ table[(12 * 256) + ((byte)(crcLocal>>24) ^ input[offset + 3])];

				crcLocal = d ^ c ^ b ^ a;
				offset += 16;
				length -= 16;
			}

			// The 0 to 15 leftover bytes go through table 0 one at a time; offset + length must
			// lie within input.
			while (--length >= 0)
				crcLocal = table[(byte)(crcLocal ^ input[offset++])] ^ crcLocal >> 8;
			return crcLocal ^ uint.MaxValue;
		}
	}

	internal class SafeProxyC : SafeProxy
	{
		private new const uint Poly = 0x82f63b78;

		internal SafeProxyC()
		{
			// The base constructor has already filled the table with the base polynomial; this
			// call overwrites every entry.
			Init(Poly);
		}
	}
}
