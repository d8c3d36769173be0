/*
 * Packs three 16-bit values into a fixed 6-byte little-endian record and reads them back.
 */
using System;

namespace UpdateServiceCommonLibrary
{
	public class cManFuncsVer2
	{
		private const ushort len = 6;

		public short gender;

		public short ageYear;

		public short skinTone;

		public ushort Len()
		{
			return len;
		}

		public byte[] Serialize()
		{
			return new byte[]
			{
				(byte)this.gender,
				(byte)(this.gender >> 8),
				(byte)this.ageYear,
				(byte)(this.ageYear >> 8),
				(byte)this.skinTone,
				(byte)(this.skinTone >> 8)
			};
		}

		public cManFuncsVer2 DeSerialize(byte[] data)
		{
			if (data.Length == len)
			{
				// BitConverter uses machine byte order, which matches Serialize on little-endian
				// hosts; any length other than 6 returns null instead of this.
				this.gender = BitConverter.ToInt16(data, 0);
				this.ageYear = BitConverter.ToInt16(data, 2);
				this.skinTone = BitConverter.ToInt16(data, 4);
				return this;
			}
			return null;
		}
	}
}
