// Plain stand-in for the Windows service manager (System.ServiceProcess), a Windows host service, with only the
// members WindowsServiceHelper calls. The services are registrations in the folder that the environment variable
// SERVICES_FOLDER names (default <temp>/services): a file named after the service holds the command line that runs it.
// Start runs that command and records its process id in "<service name>.pid" beside it; Stop sends that process
// SIGTERM; the status is Running while that process lives, and Stopped otherwise.
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        Running = 4
    }

    public class ServiceController
    {
        private const int SIGTERM = 15;
        private readonly string registration;

        private ServiceController(string registration)
        {
            this.registration = registration;
        }

        public string ServiceName => Path.GetFileName(registration);

        private string PidFile => registration + ".pid";

        public ServiceControllerStatus Status => ServiceProcessId() == null ? ServiceControllerStatus.Stopped : ServiceControllerStatus.Running;

        public static ServiceController[] GetServices()
        {
            string folder = Environment.GetEnvironmentVariable("SERVICES_FOLDER") ?? Path.Combine(Path.GetTempPath(), "services");
            if (!Directory.Exists(folder))
            {
                return new ServiceController[0];
            }
            return Directory.GetFiles(folder).Where(file => !file.EndsWith(".pid")).Select(file => new ServiceController(file)).ToArray();
        }

        public void Start()
        {
            string[] commandLine = File.ReadAllText(registration).Trim().Split(new[] { ' ' }, 2);
            using (Process process = Process.Start(new ProcessStartInfo(commandLine[0], commandLine.Length > 1 ? commandLine[1] : "") { UseShellExecute = false }))
            {
                File.WriteAllText(PidFile, process.Id.ToString());
            }
        }

        public void Stop()
        {
            int? processId = ServiceProcessId();
            if (processId != null)
            {
                kill(processId.Value, SIGTERM);
            }
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (Status != desiredStatus)
            {
                if (stopwatch.Elapsed > timeout)
                {
                    throw new TimeoutException(ServiceName + " did not reach the status " + desiredStatus + " in time");
                }
                Thread.Sleep(200);
            }
        }

        private int? ServiceProcessId()
        {
            if (!File.Exists(PidFile))
            {
                return null;
            }
            try
            {
                using (Process process = Process.GetProcessById(int.Parse(File.ReadAllText(PidFile))))
                {
                    return process.HasExited ? (int?)null : process.Id;
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        [DllImport("libc")]
        private static extern int kill(int pid, int signal);
    }
}
