/*
 * Provides Windows-specific helpers: OS detection from the registry product name, fixed update and
 * settings folder paths, and a recursive delete that spares excluded paths.
 */
using System;
using System.IO;
using Telravio.Common.Abstractions;

namespace Telravio.Simulator.Update.Common
{
	public static class WindowsPlatformManager
	{
		public static bool IsWindows10()
		{
			string productName = (string)RegistryAccessor.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", false).GetValue("ProductName", null);
			// Any product name containing 10 counts as Windows 10.
			return productName.Contains("10");
		}

		public static OSTypeEnum GetMainOSTypeStatic()
		{
			if (!WindowsPlatformManager.IsWindows10())
			{
				return OSTypeEnum.Unknown;
			}
			return OSTypeEnum.Win10;
		}

		public static string GetUpdateFolder()
		{
			return "C:\\LMUpdate";
		}

		public static string GetSettingsFolder()
		{
			return "C:\\LMSettings";
		}

		public static void RecursiveDelete(string baseDir, string[] excludes, bool deleteTopFolder = false)
		{
			if (!Directory.Exists(baseDir))
			{
				return;
			}
			foreach (string directory in Directory.GetDirectories(baseDir))
			{
				bool deleteDirectory = true;
				foreach (string exclude in excludes)
				{
					// Excludes match as case-insensitive substrings of the full path, so an
					// excluded directory is skipped along with everything inside it; for example,
					// the exclude logs keeps C:\LMUpdate\Logs.
					if (directory.ToLowerInvariant().Contains(exclude.ToLowerInvariant()))
					{
						deleteDirectory = false;
						break;
					}
				}
				if (deleteDirectory)
				{
					WindowsPlatformManager.RecursiveDelete(directory, excludes, true);
				}
			}
			foreach (string file in Directory.GetFiles(baseDir))
			{
				try
				{
					bool deleteFile = true;
					foreach (string exclude in excludes)
					{
						if (file.ToLowerInvariant().Contains(exclude.ToLowerInvariant()))
						{
							deleteFile = false;
							break;
						}
					}
					if (deleteFile)
					{
						// Files that cannot be deleted are skipped silently.
						File.Delete(file);
					}
				}
				catch
				{
				}
			}
			if (deleteTopFolder)
			{
				try
				{
					// The delete is non-recursive, so a folder that still holds excluded items
					// stays and the failure is ignored.
					Directory.Delete(baseDir);
				}
				catch
				{
				}
			}
		}
	}
}
