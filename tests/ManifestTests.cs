/*
 * Reads installation and firmware manifests from JSON files in the temp folder, and saves a
 * firmware manifest and reads it back.
 */
using System.IO;
using Telravio.Simulator.Update.Common.Dtos;
using Xunit;

public class ManifestTests
{
    [Fact]
    public void InstallationPackageManifestIsReadWithItsFirmwareAndPatchinfo()
    {
        // GetTempFileName creates an empty file, which the JSON below then overwrites.
        string path = Path.GetTempFileName();
        // patchinfo is an empty object, so the test only checks that it is created; the first
        // firmware entry has no version and the second no updater.
        File.WriteAllText(path, @"{ ""idpackage"": ""TELRAVIO"", ""version"": ""8.7.1"", ""size_bytes"": 42, ""patchinfo"": {},
            ""firmware"": [ { ""identifier"": ""BB"", ""updater"": ""BaseBoard"" }, { ""identifier"": ""PB"", ""version"": ""1.4.2"" } ] }");

        InstallationPackageManifest manifest = InstallationPackageManifest.CreateFromFile(path);

        Assert.Equal("TELRAVIO", manifest.idpackage);
        Assert.Equal(42, manifest.size_bytes);
        Assert.NotNull(manifest.patchinfo);
        Assert.Equal(new[] { "BB", "PB" }, manifest.firmware.ConvertAll(f => f.identifier));
        // The updater read as BaseBoard must equal the named constant, which ties that constant to
        // this text.
        Assert.Equal(FirmwareManifest.UPDATER_BASEBOARD, manifest.firmware[0].updater);
        Assert.Equal("1.4.2", manifest.firmware[1].version);
    }

    [Fact]
    public void FirmwareManifestIsSavedAndReadBack()
    {
        string path = Path.GetTempFileName();
        new FirmwareManifest { identifier = "PB", name = "Pulse board", version = "1.4.2", updater = FirmwareManifest.UPDATER_STM32_v2, filename = "pulse.hex", md5Hash = "abc" }.Save(path);

        FirmwareManifest read = FirmwareManifest.CreateFromFile(path);

        // UPDATER_STM32_v2 comes back as STM32Gen2HexParser, so Save writes the constant's text
        // and every field survives the round trip.
        Assert.Equal(new[] { "PB", "Pulse board", "1.4.2", "STM32Gen2HexParser", "pulse.hex", "abc" },
            new[] { read.identifier, read.name, read.version, read.updater, read.filename, read.md5Hash });
    }
}
