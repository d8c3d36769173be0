/*
 * Each value is written twice, first to the console and then through Log, so the console and the
 * log file show the same package and firmware lines in the same order.
 */
using System;
using Telravio.Simulator.Update.Common;
using Telravio.Simulator.Update.Common.Dtos;

// Reads the installation package manifest named on the command line, prints and logs its package and firmware.
public static class Program
{
    public static void Main(string[] args)
    {
        // With no command-line argument, args[0] throws IndexOutOfRangeException before any file
        // is read.
        InstallationPackageManifest manifest = InstallationPackageManifest.CreateFromFile(args[0]);
        Console.WriteLine("Package {0}, version {1}", manifest.idpackage, manifest.version);
        Log.Info("Read package {0}, version {1}", manifest.idpackage, manifest.version);
        foreach (FirmwareManifest firmware in manifest.firmware)
        {
            Console.WriteLine("  Firmware {0} ({1}) {2}: {3} with {4}", firmware.identifier, firmware.name, firmware.version, firmware.filename, firmware.updater);
            Log.Info("Firmware {0} ({1}) {2}: {3} with {4}", firmware.identifier, firmware.name, firmware.version, firmware.filename, firmware.updater);
        }
        Console.WriteLine("Log: " + Log.FilePath);
    }
}
