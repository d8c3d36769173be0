// Stand-in for a manikin's service-user API: the manikin is a device that can't be had here. It serves the endpoints
// that ServiceUserApiClient calls, over HTTPS on 127.0.0.1, for Basic credentials "lsuc:<manikin name>" (else 401),
// and keeps the service user's existence, enabled state and password in memory.
// Usage: dotnet ManikinApi.dll <port> <manikin name> <certificate.pem> <key.pem>
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

int port = int.Parse(args[0]);
string credentials = "Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("lsuc:" + args[1]));
X509Certificate2 certificate = X509Certificate2.CreateFromPemFile(args[2], args[3]);

WebApplicationBuilder builder = WebApplication.CreateBuilder();
builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(IPAddress.Loopback, port, listen => listen.UseHttps(certificate)));
WebApplication app = builder.Build();

bool exists = false, enabled = false;
string? storedPassword = null;

app.Use(async (context, next) =>
{
    if (context.Request.Headers.Authorization == credentials)
    {
        await next();
    }
    else
    {
        context.Response.StatusCode = StatusCodes.Status401Unauthorized;
    }
});

IResult Error(string message) => Results.Text(message, statusCode: StatusCodes.Status400BadRequest);
IResult Bool(bool value) => Results.Text(value ? "true" : "false");

RouteGroupBuilder api = app.MapGroup("/api/service-user");
api.MapGet("exists", () => Bool(exists));
api.MapPost("create", (string? password) =>
{
    if (exists) return Error("A service user exists already");
    if (string.IsNullOrEmpty(password)) return Error("No password given");
    (exists, enabled, storedPassword) = (true, true, password);
    return Results.Ok();
});
api.MapGet("status", () => exists ? Bool(enabled) : Error("No service user yet"));
api.MapPut("status/{status:bool}", (bool status) =>
{
    if (!exists) return Error("No service user yet");
    enabled = status;
    return Results.Ok();
});
api.MapPut("change-password", (string? newPassword) =>
{
    if (!exists) return Error("No service user yet");
    if (string.IsNullOrEmpty(newPassword)) return Error("No password given");
    storedPassword = newPassword;
    return Results.Ok();
});

app.Run();
