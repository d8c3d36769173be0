/*
 * Tests the path check and the password check that guards values placed on a command line.
 */
using System;
using Telravio.Simulator.Update.Common;
using Xunit;

public class ValidationTests
{
    [Fact]
    public void PathHelperAcceptsAGoodPathAndRefusesInvalidCharactersAndDotFiles()
    {
        Assert.True(PathHelper.IsValid("/var/lib/update/package.zip"));
        // An embedded NUL character and a file name starting with a dot are both refused.
        Assert.False(PathHelper.IsValid("/var/lib/update/pack\0age.zip"));
        Assert.False(PathHelper.IsValid("/var/lib/update/.hidden"));
    }

    [Fact]
    public void PasswordIsPassedWithItsQuoteEscaped()
    {
        Assert.Equal("Secret123", StringValidatorHelperStatic.ValidatePasswordSafeFromOSInjectionOrThrowStatic("Secret123"));
        // A double quote is kept but preceded by a backslash.
        Assert.Equal("Se\\\"cret", StringValidatorHelperStatic.ValidatePasswordSafeFromOSInjectionOrThrowStatic("Se\"cret"));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("Sec ret")]
    [InlineData("Sec|ret")]
    [InlineData("Sec^ret")]
    [InlineData("Sec&ret")]
    public void PasswordUnsafeForTheCommandLineIsRefused(string password)
    {
        // ThrowsAny also accepts subclasses, such as an ArgumentNullException for the null case.
        Assert.ThrowsAny<ArgumentException>(() => StringValidatorHelperStatic.ValidatePasswordSafeFromOSInjectionOrThrowStatic(password));
    }
}
