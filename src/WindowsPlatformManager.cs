using System;
using System.IO;
using Telravio.Common.Abstractions;

namespace Telravio.Simulator.Update.Common
{
	public static class WindowsPlatformManager
	{
		public static bool IsWindows10()
		{
			string text = (string)RegistryAccessor.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion", false).GetValue("ProductName", null);
			return text.Contains("10");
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
			foreach (string text in Directory.GetDirectories(baseDir))
			{
				bool flag = true;
				foreach (string text2 in excludes)
				{
					if (text.ToLowerInvariant().Contains(text2.ToLowerInvariant()))
					{
						flag = false;
						break;
					}
				}
				if (flag)
				{
					WindowsPlatformManager.RecursiveDelete(text, excludes, true);
				}
			}
			foreach (string text3 in Directory.GetFiles(baseDir))
			{
				try
				{
					bool flag2 = true;
					foreach (string text4 in excludes)
					{
						if (text3.ToLowerInvariant().Contains(text4.ToLowerInvariant()))
						{
							flag2 = false;
							break;
						}
					}
					if (flag2)
					{
						File.Delete(text3);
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
					Directory.Delete(baseDir);
				}
				catch
				{
				}
			}
		}
	}
}
