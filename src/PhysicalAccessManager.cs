using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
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
		private TimeSpan verficationTimespan = new TimeSpan(0, 1, 0);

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

		private static string RI_APP_INTERPROCESS_FILE
		{
			get
			{
				string text = Environment.GetEnvironmentVariable("RI_APP_PATH", EnvironmentVariableTarget.Machine);
				if (!string.IsNullOrEmpty(text))
				{
					return Path.Combine(text, "RiAppInterprocess.json");
				}
				string path = Assembly.GetExecutingAssembly().Location;
				string text2 = Path.Combine(Path.GetDirectoryName(path), "..\\ServerApplication\\ri\\RiAppInterprocess.json");
				Log.Warning("RI_APP_PATH was not found! using fallback value: " + text2);
				return text2;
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
			return !this.simulationRunning && DateTime.Now - this.lastPhysicalCheckReceived < this.verficationTimespan;
		}

		private static ValueTuple<bool, bool> GetMDNSState(BonjourResolver resolver)
		{
			Dictionary<string, MDNSServiceItem> serviceList = resolver.GetServiceList();
			bool item = false;
			bool item2 = false;
			foreach (KeyValuePair<string, MDNSServiceItem> keyValuePair in serviceList)
			{
				if (keyValuePair.Value.HostNameWithoutDomain.StartsWith(Dns.GetHostName(), StringComparison.InvariantCultureIgnoreCase))
				{
					item = true;
					string text;
					if (keyValuePair.Value.TxtDictionary.TryGetValue("cid", out text))
					{
						item2 = !string.IsNullOrEmpty(text);
					}
				}
			}
			return new ValueTuple<bool, bool>(item, item2);
		}

		private static bool GetPhysicalCheckFromUSBStick()
		{
			DriveInfo[] drives = DriveInfo.GetDrives();
			for (int i = 0; i < drives.Length; i++)
			{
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
				if ((DateTime.Now - DateTime.Parse(JsonConvert.DeserializeObject<RiStatus>(File.ReadAllText(PhysicalAccessManager.RI_APP_INTERPROCESS_FILE)).PhysicalCheckTimestamp)).TotalSeconds < 5.0)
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
			NamedPipeClientStream namedPipeClientStream = null;
			this.workerThreadStartTime = DateTime.Now;
			try
			{
				bonjourResolver = new BonjourResolver(new List<string>
				{
					"_simse._tcp"
				});
				bonjourResolver.Connect();
				bool newPhysicalCheck;
				bool newMdns;
				bool newSimulationRunning;
				TimeSpan timeSpan;
				do
				{
					newPhysicalCheck = (PhysicalAccessManager.GetPhysicalCheckFromBaseboard() || PhysicalAccessManager.GetPhysicalCheckFromUSBStick());
					this.UpdatePhysicalCheck(newPhysicalCheck);
					ValueTuple<bool, bool> mdnsstate = PhysicalAccessManager.GetMDNSState(bonjourResolver);
					newMdns = mdnsstate.Item1;
					newSimulationRunning = mdnsstate.Item2;
					this.UpdateMdnsCheck(newMdns, newSimulationRunning);
					Thread.Sleep(1000);
					timeSpan = DateTime.Now - this.workerThreadStartTime;
				}
				while (timeSpan.TotalSeconds < 14.0);
			}
			catch (Exception ex)
			{
				Log.Info(string.Format("{0}: Error in worker thread of {1}: {2}", "PhysicalAccessManager", "PhysicalAccessManager", ex));
			}
			this.workerThread = null;
			if (bonjourResolver != null)
			{
				bonjourResolver.Disconnect();
			}
			if (namedPipeClientStream != null)
			{
				namedPipeClientStream.Close();
			}
			Log.Info("PhysicalAccessManager: Physical check worker stopped");
		}

		private void UpdateMdnsCheck(bool newMdns, bool newSimulationRunning)
		{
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
				this.workerThread = new Thread(new ParameterizedThreadStart(this.Worker));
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
						string text = managementBaseObject["Manufacturer"].ToString().ToLower();
						if ((text == "microsoft corporation" && managementBaseObject["Model"].ToString().ToLowerInvariant().Contains("virtual")) || (text.Contains("vmware") || managementBaseObject["Model"].ToString().ToLowerInvariant() == "virtualbox"))
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		public PhysicalAccessManager()
		{
		}
	}
}
