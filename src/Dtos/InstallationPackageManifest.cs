/*
 * JSON models for an installation package manifest and its firmware manifests, with helpers that
 * load them from files through Newtonsoft.Json. A package manifest gives the package id, version,
 * checksum, size and payload format, and may carry patch info and a list of firmware entries. A
 * FirmwareManifest can also write itself back to a file.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using UnifiedTools_CS;

namespace Telravio.Simulator.Update.Common.Dtos
{
    public class InstallationPackageManifest
    {
        /// <summary>
        /// Known values for payload_format. The property is a plain string, so other values still
        /// deserialize.
        /// </summary>
        public const string PAYLOADFORMAT_NSIS = "nsis";
        public const string PAYLOADFORMAT_MSI = "msi";
        public const string PAYLOADFORMAT_EXE = "exe";

        public string idpackage { get; set; }
        public string version { get; set; }
        public string md5 { get; set; }
        /// <summary>
        /// Nullable, so a manifest without a size reads as null rather than 0.
        /// </summary>
        public long? size_bytes { get; set; }
        public string payload_format { get; set; }
        public string payload_installer_title { get; set; }

        public PatchProductInfo patchinfo { get; set; }

        public List<FirmwareManifest> firmware { get; set; }

        public static InstallationPackageManifest CreateFromFile(string path)
        {
            // Properties such as $type or $id are read as ordinary data rather than acted on.
            // File.ReadAllText throws if the file is missing.
            return JsonConvert.DeserializeObject<InstallationPackageManifest>(File.ReadAllText(path), new JsonSerializerSettings()
            {
                MetadataPropertyHandling = MetadataPropertyHandling.Ignore
            });
        }
    }

    /// <summary>
    /// Matches JSON whose object holds only a firmware array.
    /// </summary>
    public class FirmwareManifestCollection
    {
        public List<FirmwareManifest> firmware { get; set; }
    }

    public class FirmwareManifest
    {
        /// <summary>
        /// Known values for the updater property. The property itself is a plain string.
        /// </summary>
        public const string UPDATER_BASEBOARD = "BaseBoard";
        public const string UPDATER_BASEBOARDFFS = "BaseBoardFFS";
        public const string UPDATER_PIC24 = "PIC24HexParser";
        public const string UPDATER_STM32 = "STM32Gen1HexParser";
        public const string UPDATER_STM32_v2 = "STM32Gen2HexParser";
        public string identifier { get; set; }
        public string name { get; set; }
        public string version { get; set; }
        public string updater { get; set; }
        public string filename { get; set; }
        public string md5Hash { get; set; }

        public static FirmwareManifest CreateFromFile(string path)
        {
            return JsonConvert.DeserializeObject<FirmwareManifest>(File.ReadAllText(path));
        }

        public void Save(string path)
        {
            // Uses default serializer settings, which write null properties as null.
            File.WriteAllText(path, JsonConvert.SerializeObject(this));
        }
    }
}
