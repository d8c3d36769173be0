/*
 * Tests the OS detection from the registry's product name and the recursive delete with its
 * exclusions; on Linux the registry is Mono's.
 */
using System.IO;
using Microsoft.Win32;
using Telravio.Simulator.Update.Common;
using Xunit;

public class WindowsPlatformManagerTests
{
    [Theory]
    [InlineData("Windows 10 Enterprise LTSC", true, OSTypeEnum.Win10)]
    [InlineData("Windows 7 Professional", false, OSTypeEnum.Unknown)]
    public void OSTypeFollowsTheProductNameInTheRegistry(string productName, bool isWindows10, OSTypeEnum osType)
    {
        // CreateSubKey opens the key or creates it, and the value stays in place for later tests
        // in the process.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
        {
            key.SetValue("ProductName", productName);
        }

        // Only the Windows 10 name gives Win10; Windows 7 gives Unknown, not a type of its own.
        Assert.Equal(isWindows10, WindowsPlatformManager.IsWindows10());
        Assert.Equal(osType, WindowsPlatformManager.GetMainOSTypeStatic());
    }

    [Fact]
    public void RecursiveDeleteKeepsTheExcludedAndDeletesTheTopFolderOnlyWhenAsked()
    {
        string top = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(top, "settings"));
        Directory.CreateDirectory(Path.Combine(top, "old", "nested"));
        File.WriteAllText(Path.Combine(top, "settings", "a.json"), "");
        File.WriteAllText(Path.Combine(top, "old", "nested", "b.bin"), "");
        File.WriteAllText(Path.Combine(top, "c.log"), "");
        File.WriteAllText(Path.Combine(top, "d.txt"), "");

        // Exclusions match case-insensitively: SETTINGS keeps the settings folder and .log keeps
        // c.log, while the old tree and d.txt are deleted.
        WindowsPlatformManager.RecursiveDelete(top, new[] { "SETTINGS", ".log" });

        Assert.True(File.Exists(Path.Combine(top, "settings", "a.json")));
        Assert.True(File.Exists(Path.Combine(top, "c.log")));
        Assert.False(Directory.Exists(Path.Combine(top, "old")));
        Assert.False(File.Exists(Path.Combine(top, "d.txt")));

        // The top folder itself is removed only when the third argument is true.
        WindowsPlatformManager.RecursiveDelete(top, new string[0], true);
        Assert.False(Directory.Exists(top));
    }
}
