/*
 * Packs deflate output into a fixed array that the caller supplies. Bit fields go in least
 * significant bit first through a 32-bit accumulator, and byte runs are copied straight in.
 * Callers must size the array: Program's Deflate allows the input length plus 16.
 */
using System;

namespace Unity.IO.Compression
{
	internal class OutputBuffer
	{
		private readonly byte[] byteBuffer;

		private int pos;

		private uint bitBuf;

		private int bitCount;

		public OutputBuffer (byte[] output)
		{
			this.byteBuffer = output;
		}

		public int BytesWritten => this.pos;

		public int FreeBytes => this.byteBuffer.Length - this.pos;

		// the bytes that the pending bits will take, and one to spare
		public int BitsInBuffer => this.bitCount / 8 + 1;

		// deflate order: the least significant bit first
		public void WriteBits (int n, uint bits)
		{
			this.bitBuf |= bits << this.bitCount;
			this.bitCount += n;
			// A byte leaves as soon as eight bits collect. Writing 3 bits and then 7 stores one
			// byte and keeps 2 bits pending.
			while (this.bitCount >= 8) {
				this.byteBuffer [this.pos++] = (byte)this.bitBuf;
				this.bitBuf >>= 8;
				this.bitCount -= 8;
			}
		}

		public void FlushBits ()
		{
			if (this.bitCount > 0) {
				// Pads with zero bits up to the next byte boundary. WriteBytes ignores pending
				// bits, so this must run before it.
				this.WriteBits (8 - this.bitCount, 0u);
			}
		}

		public void WriteUInt16 (ushort value)
		{
			this.WriteBits (16, value);
		}

		public void WriteBytes (byte[] bytes, int offset, int count)
		{
			Array.Copy (bytes, offset, this.byteBuffer, this.pos, count);
			this.pos += count;
		}
	}
}
