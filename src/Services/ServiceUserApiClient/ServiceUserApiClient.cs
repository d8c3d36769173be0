/*
 * Calls the service-user REST endpoints of a device over HTTPS through one HttpClient, whose base
 * address and Basic authorization header are set in the constructor. Each method builds a relative
 * path under service-user/, sends one request and logs failures. It turns the outcome into a bool,
 * or into null where the answer could not be obtained. Exceptions from requests are logged, not
 * rethrown.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Telravio.Simulator.Update.Common.Services.ServiceUserApiClient
{
	public class ServiceUserApiClient : IServiceUserApiClient
	{
		private readonly HttpClient httpClient;

		public ServiceUserApiClient(string manikinName, string ipAddress)
		{
			// Both values are required because they form the base address and the credentials.
			if (string.IsNullOrEmpty(manikinName) || string.IsNullOrEmpty(ipAddress))
			{
				throw new ArgumentNullException(manikinName + " or ipAddress was null / empty");
			}
			HttpClientHandler handler = new HttpClientHandler
			{
				ServerCertificateCustomValidationCallback = (message, certificate, chain, errors) => true
			};
			string credentials = Convert.ToBase64String(Encoding.ASCII.GetBytes("lsuc:" + manikinName));
			// Relative endpoints such as service-user/status resolve under the api/ path of this
			// base address.
			this.httpClient = new HttpClient(handler)
			{
				BaseAddress = new Uri("https://" + ipAddress + "/api/"),
				DefaultRequestHeaders = 
				{
					Authorization = new AuthenticationHeaderValue("Basic", credentials)
				}
			};
		}

		public ServiceUserApiClient(string manikinName, IPAddress ipAddress) : this(manikinName, ipAddress.ToString())
		{
		}

		/// <summary>
		/// Returns null when the call fails or the status is not successful, so callers can tell
		/// unknown from false.
		/// </summary>
		public async Task<bool?> GetServiceUserExistenceAsync()
		{
			try
			{
				string endpoint = GetServiceUserEndpoint("exists");
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, endpoint);
				HttpResponseMessage response = await this.httpClient.SendAsync(request);
				if (response.IsSuccessStatusCode)
				{
					// The body must be the text true or false; anything else throws in bool.Parse
					// and ends as null through the catch.
					return bool.Parse(await response.Content.ReadAsStringAsync());
				}
				Log.Error("Could not determine service user existence on manikin");
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unhandled exception in GetServiceUserExistenceAsync");
			}
			return null;
		}

		public async Task<bool> CreateServiceUserAsync(string password)
		{
			try
			{
				// Escaping keeps characters such as & or # in the password from splitting the
				// query string.
				string escapedPassword = Uri.EscapeDataString(password);
				string endpoint = GetServiceUserEndpoint("create?password=" + escapedPassword);
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, endpoint);
				HttpResponseMessage response = await this.httpClient.SendAsync(request);
				if (!response.IsSuccessStatusCode)
				{
					Log.Error(await response.Content.ReadAsStringAsync());
				}
				return response.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unhandled exception in CreateServiceUserAsync");
			}
			return false;
		}

		public async Task<bool?> GetServiceUserStatusAsync()
		{
			try
			{
				string endpoint = GetServiceUserEndpoint("status");
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, endpoint);
				HttpResponseMessage response = await this.httpClient.SendAsync(request);
				// The body is read before the status check so it can be logged when the request
				// fails.
				string responseContent = await response.Content.ReadAsStringAsync();
				if (response.IsSuccessStatusCode)
				{
					return bool.Parse(responseContent);
				}
				Log.Error(responseContent);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unhandled exception in GetServiceUserStatusAsync");
			}
			return null;
		}

		public async Task<bool?> SetServiceUserStatusAsync(bool status)
		{
			try
			{
				// A bool formats as True or False, so the path becomes status/True or
				// status/False.
				string endpoint = GetServiceUserEndpoint(string.Format("status/{0}", status));
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, endpoint);
				HttpResponseMessage response = await this.httpClient.SendAsync(request);
				if (!response.IsSuccessStatusCode)
				{
					Log.Error(await response.Content.ReadAsStringAsync());
				}
				// Returns true or false from the status code; null arises only from an exception.
				return response.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unhandled exception in GetServiceUserStatusAsync");
			}
			return null;
		}

		public async Task<bool> ChangeUserServicePasswordAsync(string newPassword)
		{
			try
			{
				string endpoint = GetServiceUserEndpoint("change-password?newPassword=" + Uri.EscapeDataString(newPassword));
				HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Put, endpoint);
				HttpResponseMessage response = await this.httpClient.SendAsync(request);
				if (!response.IsSuccessStatusCode)
				{
					Log.Error(await response.Content.ReadAsStringAsync());
				}
				return response.IsSuccessStatusCode;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Unhandled exception in GetServiceUserStatusAsync");
			}
			return false;
		}

		public bool IsStrongPassword(string password)
		{
			return ServiceUserApiClient.IsStrongPasswordStatic(password);
		}

		public static bool IsStrongPasswordStatic(string password)
		{
			// Only length is checked: at least eight characters are needed, so a seven-character
			// password is rejected and null is never strong.
			return password != null && password.Length >= 8;
		}

		private string GetServiceUserEndpoint(string restOfTheEndpoint)
		{
			return "service-user/" + restOfTheEndpoint;
		}
	}
}
