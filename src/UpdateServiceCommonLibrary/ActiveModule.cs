/*
 * Board modules that can be selected; NotSet is the default value.
 */
namespace UpdateServiceCommonLibrary
{
	public enum ActiveModule
	{
		NotSet,
		Baseboard,
		DrugEvent,
		ValveControl,
		Headboard,
		LegBoard,
		CompressorBoard,
		PulseBoard
	}
}
