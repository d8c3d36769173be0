/*
 * Shape of the interprocess JSON file; the timestamp is parsed with DateTime.Parse.
 */
namespace Telravio.Simulator.Update.Common
{
	public class RiStatus
	{
		public string PhysicalCheckTimestamp { get; set; }
	}
}
