/*
 * How a known error is surfaced, from a status bar error through to ignoring it, numbered from 1.
 */
namespace SBO.QuariFen.Model
{
	public enum KnownErrorType
	{
		StatusbarError = 1,
		MessageBox,
		Prompt,
		StatusbarWarning,
		Ignore
	}
}
