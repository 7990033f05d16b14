/*
 * Wraps a uid as a class identifier of the Udo kind, with the spelling rule suppressed for the
 * name.
 */
using System.Diagnostics.CodeAnalysis;

namespace SBO
{
	[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
	public class B1Udo : B1ClassIdentifier
	{
		public B1Udo(string uid)
			: base(B1ClassIdentifierType.Udo, uid)
		{
		}
	}
}
