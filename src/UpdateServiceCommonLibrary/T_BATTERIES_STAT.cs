/*
 * Holds the status of two batteries, decoded from a 10-byte frame or from the text form produced
 * by ToString, and derives the power source from it.
 */
using System;

namespace UpdateServiceCommonLibrary
{
	public struct T_BATTERIES_STAT
	{
		public byte Batt1ConnStat;

		public byte Batt2ConnStat;

		public ulong Batt1TimeToEmpty;

		public ulong Batt2TimeToEmpty;

		public ulong Batt1RelativeChargeState;

		public ulong Batt2RelativeChargeState;

		/// <summary>
		/// Not filled by either parser or printed by ToString; callers set it so that an all-zero
		/// status can read as AC instead of Unknown.
		/// </summary>
		private bool hasReceivedBatteryStatus;

		private const string Prefix = "T_BATTERIES_STAT";

		public bool HasReceivedBatteryStatus
		{
			get
			{
				return this.hasReceivedBatteryStatus;
			}
			set
			{
				this.hasReceivedBatteryStatus = value;
			}
		}

		public T_BATTERIES_STAT.ManikinPowerEnum ManikinPower
		{
			get
			{
				// All six fields at zero means no battery data: the result is AC if a status was
				// received, otherwise Unknown.
				if (this.Batt1ConnStat == 0 && this.Batt2ConnStat == 0 && this.Batt1TimeToEmpty == 0UL && this.Batt2TimeToEmpty == 0UL && this.Batt1RelativeChargeState == 0UL && this.Batt2RelativeChargeState == 0UL)
				{
					if (this.hasReceivedBatteryStatus)
					{
						return T_BATTERIES_STAT.ManikinPowerEnum.AC;
					}
					return T_BATTERIES_STAT.ManikinPowerEnum.Unknown;
				}
				else
				{
					// A time-to-empty of 65535, the largest two-byte value, on either battery
					// means AC; for example, bytes FF FF at positions 3 and 4 give 65535.
					if (this.Batt1TimeToEmpty == 65535UL || this.Batt2TimeToEmpty == 65535UL)
					{
						return T_BATTERIES_STAT.ManikinPowerEnum.AC;
					}
					return T_BATTERIES_STAT.ManikinPowerEnum.Batteries;
				}
			}
		}

		public override string ToString()
		{
			return string.Format("T_BATTERIES_STAT({0},{1},{2},{3},{4},{5})",
				this.Batt1ConnStat,
				this.Batt2ConnStat,
				this.Batt1TimeToEmpty,
				this.Batt2TimeToEmpty,
				this.Batt1RelativeChargeState,
				this.Batt2RelativeChargeState);
		}

		public static T_BATTERIES_STAT FromData(byte[] data)
		{
			T_BATTERIES_STAT result = default(T_BATTERIES_STAT);
			// Any other length returns the all-zero default, which ManikinPower reads as Unknown
			// or AC.
			if (data.Length != 10)
			{
				return result;
			}
			result.Batt1ConnStat = data[0];
			// Two-byte fields are big-endian: for example, bytes 0x01 and 0x2C give 256 + 44 =
			// 300.
			result.Batt1RelativeChargeState = Convert.ToUInt64(data[1] << 8) + data[2];
			result.Batt1TimeToEmpty = Convert.ToUInt64(data[3] << 8) + data[4];
			result.Batt2ConnStat = data[5];
			result.Batt2RelativeChargeState = Convert.ToUInt64(data[6] << 8) + data[7];
			result.Batt2TimeToEmpty = Convert.ToUInt64(data[8] << 8) + data[9];
			return result;
		}

		public static T_BATTERIES_STAT FromString(string data)
		{
			T_BATTERIES_STAT result = default(T_BATTERIES_STAT);
			if (string.IsNullOrEmpty(data))
			{
				return result;
			}
			if (!data.StartsWith(Prefix))
			{
				return result;
			}
			// Drops the prefix, the opening parenthesis and the final character, so the input must
			// match the layout and field order of ToString exactly.
			string[] values = data.Substring(Prefix.Length + 1, data.Length - (Prefix.Length + 1) - 1).Split(',');
			if (values.Length != 6)
			{
				return result;
			}
			result.Batt1ConnStat = byte.Parse(values[0]);
			result.Batt2ConnStat = byte.Parse(values[1]);
			result.Batt1TimeToEmpty = ulong.Parse(values[2]);
			result.Batt2TimeToEmpty = ulong.Parse(values[3]);
			result.Batt1RelativeChargeState = ulong.Parse(values[4]);
			result.Batt2RelativeChargeState = ulong.Parse(values[5]);
			return result;
		}

		public enum ManikinPowerEnum
		{
			Unknown,
			AC,
			Batteries
		}
	}
}
