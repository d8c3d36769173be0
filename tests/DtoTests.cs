/*
 * Unit tests for the shared data types: battery status parsed from bytes and from its string form,
 * the power source it reports, manikin-function serialization, the success and failure results,
 * the upload-result factories, the Windows update summary and the module-version lookup in a
 * service status. Each test builds its inputs in memory and touches no file or service, so the
 * tests can run in any order.
 */
using System;
using System.Collections.Generic;
using Telravio.Simulator.Update.Common;
using Telravio.Simulator.Update.Common.Dtos;
using UpdateServiceCommonLibrary;
using Xunit;

public class DtoTests
{
    [Fact]
    public void BatteryStatusIsReadFromDataAndRoundTripsThroughItsString()
    {
        // The ten bytes must give the string asserted below, which fixes the field order that
        // ToString prints, so a change to either the parser or the formatter shows up here.
        T_BATTERIES_STAT status = T_BATTERIES_STAT.FromData(new byte[] { 1, 0, 80, 1, 44, 2, 0, 60, 0xFF, 0xFF });
        Assert.Equal("T_BATTERIES_STAT(1,2,300,65535,80,60)", status.ToString());

        // FromString must rebuild a value equal to the one it was printed from, which compares the
        // two forms field by field.
        Assert.Equal(status, T_BATTERIES_STAT.FromString(status.ToString()));
        // Both bad inputs give the default value rather than an exception: nine bytes are refused,
        // and so is a string with another type name even though its numbers are well formed.
        Assert.Equal(default(T_BATTERIES_STAT), T_BATTERIES_STAT.FromData(new byte[9]));
        Assert.Equal(default(T_BATTERIES_STAT), T_BATTERIES_STAT.FromString("T_OTHER_STAT(1,2,300,65535,80,60)"));
    }

    [Fact]
    public void ManikinPowerTellsUnknownACAndBatteries()
    {
        // A default value has not received a battery status, and that alone makes the power
        // Unknown; setting the flag while every number is still zero is read as AC.
        T_BATTERIES_STAT none = default(T_BATTERIES_STAT);
        Assert.Equal(T_BATTERIES_STAT.ManikinPowerEnum.Unknown, none.ManikinPower);
        none.HasReceivedBatteryStatus = true;
        Assert.Equal(T_BATTERIES_STAT.ManikinPowerEnum.AC, none.ManikinPower);
        // The last two cases differ only in their third and fourth numbers: 65535 with 300 reads
        // as AC, and 300 with 200 reads as Batteries.
        Assert.Equal(T_BATTERIES_STAT.ManikinPowerEnum.AC, T_BATTERIES_STAT.FromString("T_BATTERIES_STAT(1,1,65535,300,80,60)").ManikinPower);
        Assert.Equal(T_BATTERIES_STAT.ManikinPowerEnum.Batteries, T_BATTERIES_STAT.FromString("T_BATTERIES_STAT(1,1,300,200,80,60)").ManikinPower);
    }

    [Fact]
    public void ManikinFunctionsRoundTripAndRefuseAWrongLength()
    {
        // The values include a negative number and one above 255, so the round trip checks that
        // each field keeps its sign and its full short range.
        byte[] data = new cManFuncsVer2 { gender = 1, ageYear = 1974, skinTone = -3 }.Serialize();
        cManFuncsVer2 read = new cManFuncsVer2().DeSerialize(data);

        Assert.Equal(new short[] { 1, 1974, -3 }, new[] { read.gender, read.ageYear, read.skinTone });
        // Data of the wrong length gives null, not a half-filled object or an exception.
        Assert.Null(new cManFuncsVer2().DeSerialize(new byte[5]));
    }

    [Fact]
    public void ResultsCarryTheirDataOrTheirExceptions()
    {
        Assert.Equal("data", ObjectResult<string>.Success("data").Data);
        Assert.True(ObjectResult<string>.Success("data").IsSuccessful);
        // Success refuses null data, while Failure below accepts partial data together with its
        // exception.
        Assert.Throws<ArgumentNullException>(() => ObjectResult<string>.Success(null));

        var exception = new Exception("failed");
        ObjectResult<string> failure = ObjectResult<string>.Failure("partial", exception);
        Assert.False(failure.IsSuccessful);
        Assert.Equal("partial", failure.Data);
        Assert.Same(exception, Assert.Single(failure.Exceptions));
        // Result.Failure with a message wraps it in a single exception that carries that message.
        Assert.Equal("failed", Assert.Single(Result.Failure("failed").Exceptions).Message);
        Assert.True(Result.Success().IsSuccessful);
    }

    [Fact]
    public void UploadResultFactoriesSetTheirResultType()
    {
        // Each factory sets ResultType to match the kind of status or message it was built from.
        Assert.Equal(UploadResultType.FileUploadStatus, UploadResultDto.FromFileUploadStatus(FileUploadFailure.MissingManifest).ResultType);
        Assert.Equal(UploadResultType.PayloadVerificationStatus, UploadResultDto.FromPayloadVerificationStatus(PayloadVerificationFailure.MD5Mismatch).ResultType);
        Assert.Equal(UploadResultType.Message, UploadResultDto.FromMessage("done").ResultType);
    }

    [Fact]
    public void AvailableUpdatesSummaryCountsTheUpdatesAndAddsTheirSizes()
    {
        var updates = new WindowsUpdates { error = "none" };
        updates.available.Add(new WindowsUpdateItem { size = 100 });
        updates.available.Add(new WindowsUpdateItem { size = 250 });

        // The summary counts the available items and adds up their sizes, so updates of 100 and
        // 250 give 2 and 350; the check date is copied from the source.
        var summary = new AvailableWindowsUpdatesSummary(updates);

        Assert.Equal(2, summary.updates_available);
        Assert.Equal(350, summary.download_size);
        Assert.Equal(updates.date_checked, summary.date_checked);
    }

    [Fact]
    public void ServiceStatusFindsTheTelravioModuleVersion()
    {
        var dotNet = new ModuleStatusModel { idmodule = ModuleStatusModel.Module_DotNet, version = "4.8" };
        var telravio = new ModuleStatusModel { idmodule = ModuleStatusModel.Module_TELRAVIO, version = "8.7.1" };

        // The lookup finds the Telravio module whatever its place in the list, and gives null when
        // that module is absent.
        Assert.Equal("8.7.1", new ServiceStatus { modules = new List<ModuleStatusModel> { dotNet, telravio } }.GetTELRAVIOModuleVersion());
        Assert.Null(new ServiceStatus { modules = new List<ModuleStatusModel> { dotNet } }.GetTELRAVIOModuleVersion());
    }
}
