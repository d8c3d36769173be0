using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Telravio.Simulator.Update.Common;
using Xunit;

// The WMI stand-in reads the DMI files that WMI_DMI_FOLDER names; the BonjourResolver stand-in reads the service
// registrations in the folder that MDNS_REGISTRATIONS names.
public class PhysicalAccessManagerTests
{
    private static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        return folder;
    }

    private static void UseMachine(string vendor, string product)
    {
        string dmi = NewFolder();
        File.WriteAllText(Path.Combine(dmi, "sys_vendor"), vendor + "\n");
        File.WriteAllText(Path.Combine(dmi, "product_name"), product + "\n");
        Environment.SetEnvironmentVariable("WMI_DMI_FOLDER", dmi);
    }

    private static bool Within(TimeSpan timeout, Func<bool> condition)
    {
        // Polls every 100 ms until the condition holds or the timeout passes, since the result is
        // awaited rather than read straight after the call.
        for (Stopwatch stopwatch = Stopwatch.StartNew(); stopwatch.Elapsed < timeout; System.Threading.Thread.Sleep(100))
        {
            if (condition())
            {
                return true;
            }
        }
        return false;
    }

    [Fact]
    public void PhysicalCheckVerifiesUntilASimulationRunsOnThisHost()
    {
        UseMachine("Dell Inc.", "OptiPlex 7090");
        string mdns = NewFolder();
        Environment.SetEnvironmentVariable("MDNS_REGISTRATIONS", mdns);
        // Under Mono the machine-level RI_APP_PATH is never set: the fallback path's last part is one file name.
        string riFile = Path.Combine(Path.GetDirectoryName(typeof(PhysicalAccessManager).Assembly.Location), "..\\ServerApplication\\ri\\RiAppInterprocess.json");
        // The timestamp is the current local time in round-trip format, so it counts as recent
        // when the check reads it.
        File.WriteAllText(riFile, "{\"PhysicalCheckTimestamp\": \"" + DateTime.Now.ToString("o") + "\"}");

        PhysicalAccessManager.Instance.CheckPhysicalVerification();
        Assert.True(Within(TimeSpan.FromSeconds(4), () => PhysicalAccessManager.Instance.IsVerified()));

        Directory.CreateDirectory(Path.Combine(mdns, "_simse._tcp"));
        // The registration's host name is this host's name with the .local. suffix, so the
        // simulation is seen as running here; within four seconds that must clear the
        // verification.
        File.WriteAllText(Path.Combine(mdns, "_simse._tcp", "Simulation.json"), "{\"HostName\": \"" + Dns.GetHostName() + ".local.\", \"TxtDictionary\": {\"cid\": \"master-1\"}}");
        Assert.True(Within(TimeSpan.FromSeconds(4), () => !PhysicalAccessManager.Instance.IsVerified()));
        File.Delete(riFile);
    }

    [Theory]
    [InlineData("VMware, Inc.", "VMware Virtual Platform", true)]
    [InlineData("Microsoft Corporation", "Virtual Machine", true)]
    [InlineData("Microsoft Corporation", "Surface Pro 9", false)]
    [InlineData("Dell Inc.", "OptiPlex 7090", false)]
    public void IsVirtualForVMwareAndMicrosoftVirtualMachines(string vendor, string product, bool isVirtual)
    {
        UseMachine(vendor, product);

        // Only the VMware pair and Microsoft's Virtual Machine model count as virtual; a physical
        // Microsoft model and another vendor do not.
        Assert.Equal(isVirtual, PhysicalAccessManager.IsVirtual());
    }
}
