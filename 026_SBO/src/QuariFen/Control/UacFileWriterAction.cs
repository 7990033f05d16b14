/*
 * Actions for a file writer, creating or removing a file, as bit values 1 and 2.
 */
namespace SBO.QuariFen.Control
{
	internal enum UacFileWriterAction
	{
		CreateFile = 0x0001, 
		RemoveFile = 0x0002
	}
}
