/*
 * Stops, starts and restarts Windows services through ServiceController, falling back to killing a
 * process by name with taskkill when a stop does not finish. RestartService chains the steps in
 * order: StopService waits up to the shared 10-second timeout, EnsureProcessNotRunning polls once
 * a second for the process to disappear, and StartService waits for Running. Failures of the stop,
 * kill and start calls are logged rather than rethrown.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceProcess;
using System.Threading;

namespace Telravio.Simulator.Update.Common
{
	public class WindowsServiceHelper
	{
		private const int TimeoutMilliseconds = 10000;

		private static readonly TimeSpan ServiceOperationTimeout = TimeSpan.FromMilliseconds(TimeoutMilliseconds);

		public static void RestartService(string serviceName, string processName = "")
		{
			StopService(serviceName, processName);
			// Unlike StopService, this gets processName unchanged, with no fallback to
			// serviceName.
			EnsureProcessNotRunning(processName);
			StartService(serviceName);
		}


		/// <summary>
		/// Stops the service, force closing its process if the stop times out.
		/// </summary>
		public static void StopService(string serviceName, string processName = "")
		{
			Log.Info("Stopping Service: " + serviceName);

			// Matches ServiceName exactly and case-sensitively, since string.Equals is ordinal.
			var svc = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName.Equals(serviceName));
			if (svc == null)
			{
				Log.Info($"Service with {serviceName} not found");
				return;
			}

			// An already stopped service returns at once, so no kill is attempted.
			if (svc.Status == ServiceControllerStatus.Stopped)
			{
				return;
			}

			try
			{
				svc.Stop();
				svc.WaitForStatus(ServiceControllerStatus.Stopped, ServiceOperationTimeout);
				Log.Info(serviceName + " has stopped.");
			}
			catch (Exception)
			{
				Log.Info("Shutdown of service timed out, so force closing");
				// Any exception from Stop or WaitForStatus, including the timeout after 10
				// seconds, leads here; an empty processName falls back to serviceName as the
				// process to kill.
				WindowsServiceHelper.KillProcess(string.IsNullOrEmpty(processName) ? serviceName : processName);
			}
		}

		public static void EnsureProcessNotRunning(string processName)
		{
			// Define the timeout period
			var timeout = TimeSpan.FromMilliseconds(TimeoutMilliseconds);
			var stopwatch = Stopwatch.StartNew();

			// Loop until the process is stopped or the timeout period elapses
			while (stopwatch.Elapsed < timeout)
			{
				// Check if the process is running
				Process[] processes = Process.GetProcessesByName(processName);
				Log.Info($"Process Count with name {processName}: {processes.Length}");
				if (processes.Length == 0)
				{
					// Process has stopped
					return;
				}

				// Only the first matching process is inspected.
				var p = processes[0];
				try
				{
					if (p.HasExited)
					{
						// Continue skips the one-second sleep, so the process list is queried
						// again at once.
						continue;
					}
				}
				catch (Exception ex)
				{
					Log.Error(ex, "Failed to read process hasexited");
				}

				// Wait a bit before checking again
				Thread.Sleep(1000);
			}

			// Timeout expired, kill the process
			Log.Info("Timeout expired. Trying to kill the process.");
			WindowsServiceHelper.KillProcess(processName);
		}

		public static void KillProcess(string processName)
		{
			try
			{
				var processes = Process.GetProcessesByName(processName);
				if (processes.Length == 0)
				{
					return;
				}

				// Only the first matching process is killed; others with the same name stay
				// running.
				var proc = processes[0];
				var killCommand = $"taskkill /PID {proc.Id} /F";
				Log.Info("Command to kill the process: " + killCommand);

				// Start the process and wait for it to exit
				var startInfo = new ProcessStartInfo("cmd.exe", "/c " + killCommand)
				{
					RedirectStandardOutput = true,
					UseShellExecute = false,
					CreateNoWindow = true
				};

				using (var process = new Process { StartInfo = startInfo })
				{
					process.Start();
					// Output is read to the end before WaitForExit, so a full output pipe cannot
					// block the child while we wait.
					string output = process.StandardOutput.ReadToEnd();

					process.WaitForExit(WindowsServiceHelper.TimeoutMilliseconds);
					Log.Info($"Process kill output: {output}");
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Failed to kill process " + processName);
			}
		}

		/// <summary>
		/// Starts the service by the given name
		/// </summary>
		/// <param name="serviceName">Name of the service</param>
		public static void StartService(string serviceName)
		{
			Log.Info("Starting Service: " + serviceName);

			var svc = ServiceController.GetServices().FirstOrDefault(s => s.ServiceName.Equals(serviceName));
			if (svc == null)
			{
				Log.Info($"Service with {serviceName} not found");
				return;
			}

			// StartPending counts as started, so this returns without waiting for Running.
			if (svc.Status == ServiceControllerStatus.Running || svc.Status == ServiceControllerStatus.StartPending)
			{
				return;
			}

			try
			{
				svc.Start();
				svc.WaitForStatus(ServiceControllerStatus.Running, ServiceOperationTimeout);
				Log.Info(serviceName + " is running.");
			}
			catch (Exception ex)
			{
				// A failed start or a Running state not reached within 10 seconds is only logged
				// as a warning.
				Log.Warning(ex, $"Start of {serviceName} service failed");
			}
		}
	}
}
