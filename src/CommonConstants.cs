/*
 * Holds shared constants: the service account name and a fixed version.
 */
using System;

namespace Telravio.Simulator.Update.Common
{
	public class CommonConstants
	{
		public const string ServiceUserName = "SimService";

		public static readonly Version Q7Version = new Version(8, 7, 1);
	}
}
