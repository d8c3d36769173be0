using System;
using System.Net;
using System.Threading.Tasks;
using Telravio.Simulator.Update.Common.Services.ServiceUserApiClient;
using Xunit;

// Runs against the manikin API stand-in that test.sh starts: MANIKIN_API_ADDRESS is "127.0.0.1:<port>",
// MANIKIN_NAME the manikin name it was started with.
public class ServiceUserApiClientTests
{
    private static readonly string Address = Environment.GetEnvironmentVariable("MANIKIN_API_ADDRESS");

    [Fact]
    public async Task ServiceUserIsCreatedDisabledAndGivenANewPassword()
    {
        var client = new ServiceUserApiClient(Environment.GetEnvironmentVariable("MANIKIN_NAME"), Address);
        // Creating the client must leave the process-wide certificate callback unset.
        Assert.Null(ServicePointManager.ServerCertificateValidationCallback);

        Assert.False(await client.GetServiceUserExistenceAsync());
        Assert.True(await client.CreateServiceUserAsync("Secret#123"));
        Assert.True(await client.GetServiceUserExistenceAsync());
        Assert.True(await client.SetServiceUserStatusAsync(false));
        Assert.False(await client.GetServiceUserStatusAsync());
        Assert.True(await client.ChangeUserServicePasswordAsync("Other&456"));
        Assert.False(await client.CreateServiceUserAsync("Secret#123"));
        Assert.Null(await new ServiceUserApiClient("AnotherManikin", Address).GetServiceUserExistenceAsync());
    }

    [Fact]
    public void StrongPasswordHasAtLeastEightCharacters()
    {
        // No request is made here, so the address needs no port.
        var client = new ServiceUserApiClient("AnyManikin", "127.0.0.1");

        Assert.True(client.IsStrongPassword("12345678"));
        Assert.False(client.IsStrongPassword("1234567"));
        Assert.False(client.IsStrongPassword(null));
    }
}
