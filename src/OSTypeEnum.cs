/*
 * Operating system kinds reported by WindowsPlatformManager; Unknown means not Windows 10.
 */
namespace Telravio.Simulator.Update.Common
{
	public enum OSTypeEnum
	{
		Unknown,
		Win10
	}
}
