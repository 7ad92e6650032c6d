/*
 * Enumerates device notification outcomes: arrival, departure, or an unrecognised event.
 */
namespace BriraDor
{
	public enum DeviceEventType
	{
		DeviceArrival = 0,
		DeviceDeparture = 1,
		DeviceEventUnknown = 2,
	}
}   // namespace BriraDor
