/*
 * Decides whether someone is physically present at the machine and no simulation is running.
 * CheckPhysicalVerification treats virtual machines as verified. Otherwise it starts a background
 * worker that polls once a second for about 14 seconds, checking a timestamp file and removable
 * drives for a physical check and mDNS adverts for a running simulation. The worker writes its
 * findings into instance fields that IsVerified reads. It clears workerThread when it ends, so the
 * next call starts a fresh worker.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Net;
using System.Reflection;
using System.Threading;
using MDNSServices;
using Newtonsoft.Json;

namespace Telravio.Simulator.Update.Common
{
	public class PhysicalAccessManager
	{
		/// <summary>
		/// A physical check counts for one minute after it was last seen: if it was seen at time t,
		/// IsVerified stays true until t + 60 s, provided no simulation is running.
		/// </summary>
		private TimeSpan verificationTimespan = new TimeSpan(0, 1, 0);

		private const int PHYS_CHECK_TIMEOUT_SECONDS = 5;

		private const int WORKER_TIMEOUT_SECONDS = 14;

		private const int POLLING_INTERVAL_MS = 1000;

		private const string MDNS_MASTER_ID_TAG = "cid";

		private DateTime workerThreadStartTime = DateTime.MaxValue;

		private DateTime lastPhysicalCheckReceived = DateTime.MinValue;

		private Thread workerThread;

		private bool simulationRunning;

		private bool physicalCheckReceived;

		private static PhysicalAccessManager instance;

		/// <summary>
		/// Resolves the interprocess JSON file from the machine-level RI_APP_PATH variable, or else
		/// from a path relative to the running assembly, logging a warning on every access that
		/// uses the fallback.
		/// </summary>
		private static string RI_APP_INTERPROCESS_FILE
		{
			get
			{
				string riAppPath = Environment.GetEnvironmentVariable("RI_APP_PATH", EnvironmentVariableTarget.Machine);
				if (!string.IsNullOrEmpty(riAppPath))
				{
					return Path.Combine(riAppPath, "RiAppInterprocess.json");
				}
				string fallbackPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..\\ServerApplication\\ri\\RiAppInterprocess.json");
				Log.Warning("RI_APP_PATH was not found! using fallback value: " + fallbackPath);
				return fallbackPath;
			}
		}

		public static PhysicalAccessManager Instance
		{
			get
			{
				if (PhysicalAccessManager.instance == null)
				{
					PhysicalAccessManager.instance = new PhysicalAccessManager();
				}
				return PhysicalAccessManager.instance;
			}
		}

		public bool IsVerified()
		{
			return !this.simulationRunning && DateTime.Now - this.lastPhysicalCheckReceived < this.verificationTimespan;
		}

		/// <summary>
		/// Only services whose host name starts with this machine's host name count. A non-empty
		/// value under the cid tag marks a running simulation, and when several services match, the
		/// last one carrying that tag decides.
		/// </summary>
		private static (bool, bool) GetMDNSState(BonjourResolver resolver)
		{
			bool mdnsFound = false;
			bool simulationRunning = false;
			foreach (KeyValuePair<string, MDNSServiceItem> service in resolver.GetServiceList())
			{
				if (service.Value.HostNameWithoutDomain.StartsWith(Dns.GetHostName(), StringComparison.InvariantCultureIgnoreCase))
				{
					mdnsFound = true;
					if (service.Value.TxtDictionary.TryGetValue(MDNS_MASTER_ID_TAG, out string masterId))
					{
						simulationRunning = !string.IsNullOrEmpty(masterId);
					}
				}
			}
			return (mdnsFound, simulationRunning);
		}

		private static bool GetPhysicalCheckFromUSBStick()
		{
			DriveInfo[] drives = DriveInfo.GetDrives();
			for (int i = 0; i < drives.Length; i++)
			{
				// Any ready removable drive counts as a physical check, regardless of its content.
				if (drives[i].IsReady && drives[i].DriveType == DriveType.Removable)
				{
					return true;
				}
			}
			return false;
		}

		private static bool GetPhysicalCheckFromBaseboard()
		{
			if (!File.Exists(PhysicalAccessManager.RI_APP_INTERPROCESS_FILE))
			{
				Log.Warning(PhysicalAccessManager.RI_APP_INTERPROCESS_FILE + " does not exists!");
				return false;
			}
			try
			{
				// True only when the timestamp in the file is less than five seconds old;
				// unreadable or unparsable content is logged and counted as no check.
				if ((DateTime.Now - DateTime.Parse(JsonConvert.DeserializeObject<RiStatus>(File.ReadAllText(PhysicalAccessManager.RI_APP_INTERPROCESS_FILE)).PhysicalCheckTimestamp)).TotalSeconds < PHYS_CHECK_TIMEOUT_SECONDS)
				{
					return true;
				}
			}
			catch (Exception ex)
			{
				Log.Info(string.Format("Error reading file state: {0}", ex));
			}
			return false;
		}

		private void Worker(object o)
		{
			Log.Info("PhysicalAccessManager: Starting physical check worker");
			BonjourResolver bonjourResolver = null;
			this.workerThreadStartTime = DateTime.Now;
			try
			{
				bonjourResolver = new BonjourResolver(new List<string>
				{
					"_simse._tcp"
				});
				bonjourResolver.Connect();
				do
				{
					// The baseboard file is tried first; the drive scan runs only if it reports
					// nothing.
					this.UpdatePhysicalCheck(PhysicalAccessManager.GetPhysicalCheckFromBaseboard() || PhysicalAccessManager.GetPhysicalCheckFromUSBStick());
					(bool newMdns, bool newSimulationRunning) = PhysicalAccessManager.GetMDNSState(bonjourResolver);
					this.UpdateMdnsCheck(newMdns, newSimulationRunning);
					Thread.Sleep(POLLING_INTERVAL_MS);
				}
				while ((DateTime.Now - this.workerThreadStartTime).TotalSeconds < WORKER_TIMEOUT_SECONDS);
			}
			catch (Exception ex)
			{
				Log.Info($"{nameof(PhysicalAccessManager)}: Error in worker thread of {nameof(PhysicalAccessManager)}: {ex}");
			}
			// Clearing the reference lets CheckPhysicalVerification start a new worker on its next
			// call, also after an exception.
			this.workerThread = null;
			if (bonjourResolver != null)
			{
				bonjourResolver.Disconnect();
			}
			Log.Info("PhysicalAccessManager: Physical check worker stopped");
		}

		private void UpdateMdnsCheck(bool newMdns, bool newSimulationRunning)
		{
			// With no matching mDNS service the previous simulation state is kept rather than
			// reset.
			if (!newMdns)
			{
				return;
			}
			Log.Info("PhysicalAccessManager: Got mdns");
			if (!this.simulationRunning && newSimulationRunning)
			{
				this.simulationRunning = true;
				Log.Info("PhysicalAccessManager: Got simulator running");
			}
			if (this.simulationRunning && !newSimulationRunning)
			{
				this.simulationRunning = false;
				Log.Info("PhysicalAccessManager: Lost simulator running");
			}
		}

		private void UpdatePhysicalCheck(bool newPhysicalCheck)
		{
			if (newPhysicalCheck)
			{
				if (!this.physicalCheckReceived)
				{
					Log.Info("PhysicalAccessManager: Got physical check");
				}
				// Only positive checks refresh the timestamp, so a lost check still leaves the
				// one-minute window running.
				this.lastPhysicalCheckReceived = DateTime.Now;
			}
			if (this.physicalCheckReceived && !newPhysicalCheck)
			{
				Log.Info("PhysicalAccessManager: Lost physical check");
			}
			this.physicalCheckReceived = newPhysicalCheck;
		}

		public bool CheckPhysicalVerification()
		{
			if (PhysicalAccessManager.IsVirtual())
			{
				return true;
			}
			if (this.workerThread == null)
			{
				// IsVerified is read right after the worker starts, so a call made before the
				// worker's first poll sees no check yet.
				this.workerThread = new Thread(this.Worker);
				this.workerThread.Start();
			}
			return this.IsVerified();
		}

		public static bool IsVirtual()
		{
			using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem"))
			{
				using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
				{
					foreach (ManagementBaseObject managementBaseObject in managementObjectCollection)
					{
						string manufacturer = managementBaseObject["Manufacturer"].ToString().ToLower();
						// Compares the manufacturer and model in lower case against known
						// hypervisor strings; any matching entry makes the machine count as
						// virtual.
						if ((manufacturer == "microsoft corporation" && managementBaseObject["Model"].ToString().ToLowerInvariant().Contains("virtual")) || (manufacturer.Contains("vmware") || managementBaseObject["Model"].ToString().ToLowerInvariant() == "virtualbox"))
						{
							return true;
						}
					}
				}
			}
			return false;
		}
	}
}
