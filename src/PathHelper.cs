/*
 * Checks a path string for invalid characters, a file name beginning with a dot, or a Windows
 * length over 259 characters; any exception, including one from a null path, yields false.
 */
using System;
using System.IO;

namespace Telravio.Simulator.Update.Common
{
	public static class PathHelper
	{
		public static bool IsValid(string path)
		{
			bool result;
			try
			{
				if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
				{
					result = false;
				}
				else if (Path.GetFileName(path)?.IndexOf('.') == 0)
				{
					result = false;
				}
				else if (path.Length > 259 && Path.DirectorySeparatorChar == '\\')
				{
					result = false;
				}
				else
				{
					result = true;
				}
			}
			catch
			{
				result = false;
			}
			return result;
		}
	}
}
