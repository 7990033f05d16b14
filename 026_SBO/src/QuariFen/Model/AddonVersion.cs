/*
 * Holds an add-on version record made of a code, a product identifier and a System.Version, all
 * three set by the one constructor.
 */
using System;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Model
{
    public class AddonVersion
    {
        #region Properties

        public string Code { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        /// <summary>
        /// Only Code has a public setter; ProductIdentifier and Version can be reassigned only
        /// inside this class after construction.
        /// </summary>
        public string ProductIdentifier { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        public Version Version { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] private set; }
        #endregion
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public AddonVersion(string code, string productIdentifier, Version version)
        {
            Code = code;
            ProductIdentifier = productIdentifier;
            Version = version;
        }
        #endregion
    }
}
