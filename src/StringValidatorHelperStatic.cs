/*
 * Rejects passwords that are null, empty, or contain spaces or any of | ^ & < >, throwing an
 * argument exception with the reason. Otherwise it returns the password with each double quote
 * preceded by a backslash.
 */
using System;

namespace Telravio.Simulator.Update.Common
{
	public static class StringValidatorHelperStatic
	{
		public static string ValidatePasswordSafeFromOSInjectionOrThrowStatic(string unsafePassword)
		{
			// Checks run in order, so the first failing rule decides the message.
			if (unsafePassword == null)
			{
				throw new ArgumentNullException("Password is null");
			}
			if (unsafePassword.Length == 0)
			{
				throw new ArgumentException("Password cannot be empty");
			}
			if (unsafePassword.Contains(" "))
			{
				throw new ArgumentException("Password contains spaces");
			}
			if (unsafePassword.Contains("|"))
			{
				throw new ArgumentException("Password contains illegal character '|', please use a different password");
			}
			if (unsafePassword.Contains("^"))
			{
				throw new ArgumentException("Password contains illegal character '^', please use a different password");
			}
			if (unsafePassword.IndexOfAny(new char[] { '&', '<', '>' }) >= 0)
			{
				throw new ArgumentException("Password contains an illegal character ('&', '<' or '>'), please use a different password");
			}
			if (unsafePassword.Contains("\""))
			{
				// Example: ab"cd is returned as ab\"cd.
				unsafePassword = unsafePassword.Replace("\"", "\\\"");
			}
			return unsafePassword;
		}
	}
}
