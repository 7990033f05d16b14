/*
 * Two event-argument classes, each holding a Udo string and a Description string that are assigned
 * only in their constructor.
 */
using System;
using System.Runtime.CompilerServices;
using SAPbouiCOM;

namespace SBO.DI.Metadata
{
	internal class UdoAddedEventArgs : EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        public UdoAddedEventArgs(string udo, string description)
		{
			Udo = udo;
			Description = description;
		}

		/// <summary>
		/// The private setter keeps this value fixed after construction, and a null passed to the
		/// constructor is stored as is.
		/// </summary>
		public string Udo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
	}

	/// <summary>
	/// Same fields as UdoAddedEventArgs, but a separate type, so a delegate typed for one cannot
	/// receive the other.
	/// </summary>
	internal class UdoUpdatedEventArgs : EventArgs
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
        public UdoUpdatedEventArgs(string udo, string description)
		{
			Udo = udo;
			Description = description;
		}

		public string Udo { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }

		public string Description { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
	}
}
