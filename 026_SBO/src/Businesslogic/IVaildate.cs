/*
 * A validation result hands out a list of entries, each pairing a message with its kind.
 */
using System.Collections.Generic;

namespace SBO.Businesslogic
{
	public interface IValidationResult
	{
		List<IValidationResultEntry> GetResultEntries();
	}

	public interface IValidationResultEntry
	{
		string Message { get; }
		ValidationResultEntryType ValidationResultEntryType { get; }
	}
}
