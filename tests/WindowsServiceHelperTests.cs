using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Telravio.Simulator.Update.Common;
using Xunit;

// The service manager stand-in keeps its registrations in the folder that SERVICES_FOLDER names; KillProcess runs the
// cmd.exe stand-in that test.sh puts on PATH.
public class WindowsServiceHelperTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own registrations folder.
    /// </summary>
    private readonly string services = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    public WindowsServiceHelperTests()
    {
        Directory.CreateDirectory(services);
        Environment.SetEnvironmentVariable("SERVICES_FOLDER", services);
    }

    private static ServiceControllerStatus StatusOf(string serviceName)
    {
        return ServiceController.GetServices().Single(s => s.ServiceName == serviceName).Status;
    }

    [Fact]
    public void ServiceIsStartedAndStoppedAndAnUnknownOneIsLeftAlone()
    {
        File.WriteAllText(Path.Combine(services, "TelravioTestService"), "sleep 600");

        WindowsServiceHelper.StartService("TelravioTestService");
        // Statuses are read straight after each call, so StartService and StopService must return
        // only once the change has taken place.
        Assert.Equal(ServiceControllerStatus.Running, StatusOf("TelravioTestService"));

        // Stopping an unknown name must neither throw nor affect other services.
        WindowsServiceHelper.StopService("NoSuchService");
        Assert.Equal(ServiceControllerStatus.Running, StatusOf("TelravioTestService"));

        WindowsServiceHelper.StopService("TelravioTestService");
        Assert.Equal(ServiceControllerStatus.Stopped, StatusOf("TelravioTestService"));
    }

    [Fact]
    public void RestartForceClosesAServiceThatIgnoresTheStopAndStartsItAgain()
    {
        // A shell under a name of its own, since a process's name is that of its program.
        string shell = Path.Combine(services, "stubborn-svc");
        File.Copy("/bin/sh", shell);
        File.WriteAllText(Path.Combine(services, "StubbornService"), shell + " -c \"trap '' TERM; while :; do sleep 1; done\"");
        WindowsServiceHelper.StartService("StubbornService");
        try
        {
            int firstId = Process.GetProcessesByName("stubborn-svc").Single().Id;

            WindowsServiceHelper.RestartService("StubbornService", "stubborn-svc");

            Assert.Equal(ServiceControllerStatus.Running, StatusOf("StubbornService"));
            // A new process id shows that the old shell was ended and a new one started.
            Assert.NotEqual(firstId, Process.GetProcessesByName("stubborn-svc").Single().Id);
        }
        finally
        {
            // Kills any shell that is left, so a failed test leaves no endless loop running.
            Array.ForEach(Process.GetProcessesByName("stubborn-svc"), process => process.Kill());
        }
    }
}
