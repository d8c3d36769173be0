/*
 * Manages the service user on a remote device; for the nullable methods, null means the answer
 * could not be obtained.
 */
using System.Threading.Tasks;

namespace Telravio.Simulator.Update.Common.Services.ServiceUserApiClient
{
	public interface IServiceUserApiClient
	{
		Task<bool?> GetServiceUserExistenceAsync();

		Task<bool> CreateServiceUserAsync(string password);

		Task<bool?> GetServiceUserStatusAsync();

		Task<bool?> SetServiceUserStatusAsync(bool status);

		Task<bool> ChangeUserServicePasswordAsync(string newPassword);

		bool IsStrongPassword(string password);
	}
}
