/*
 * Classifies a detected device as camera, memory card, cardless camera, or unknown.
 */
namespace BriraDor
{
	public enum DeviceType
	{
		MscCamera = 0,
		MtpCamera = 1,
		MscCard = 2,
		CameraNoMemoryCard = 3,
		Unknown = 4,
	}
}   // namespace BriraDor
