/*
 * Writes one stored (uncompressed) deflate block: three header bits whose low bit marks the final
 * block, byte alignment, a 16-bit length and its one's complement, then raw input bytes, which are
 * consumed from the input.
 */
using System;

namespace Unity.IO.Compression
{
	internal class CopyEncoder
	{
		private const int PaddingSize = 5;

		private const int MaxUncompressedBlockSize = 65536;

		public void GetBlock (DeflateInput input, OutputBuffer output, bool isFinal)
		{
			int count = 0;
			if (input != null) {
				// The copy is capped to the free output space minus header room, and to 65531
				// bytes; a null input gives an empty block.
				count = Math.Min (input.Count, output.FreeBytes - PaddingSize - output.BitsInBuffer);
				if (count > MaxUncompressedBlockSize - PaddingSize) {
					count = MaxUncompressedBlockSize - PaddingSize;
				}
			}
			if (isFinal) {
				output.WriteBits (3, 1u);
			}
			else {
				output.WriteBits (3, 0u);
			}
			output.FlushBits ();
			this.WriteLenNLen ((ushort)count, output);
			if (input != null && count > 0) {
				output.WriteBytes (input.Buffer, input.StartIndex, count);
				input.ConsumeBytes (count);
			}
		}

		private void WriteLenNLen (ushort len, OutputBuffer output)
		{
			output.WriteUInt16 (len);
			output.WriteUInt16 ((ushort)~len);
		}
	}
}
