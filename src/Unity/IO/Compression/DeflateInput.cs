/*
 * Tracks the unread window of a byte array; ConsumeBytes advances its start and shrinks its count
 * together.
 */
namespace Unity.IO.Compression
{
	internal class DeflateInput
	{
		public byte[] Buffer { get; set; }

		public int StartIndex { get; set; }

		public int Count { get; set; }

		public void ConsumeBytes (int n)
		{
			this.StartIndex += n;
			this.Count -= n;
		}
	}
}
