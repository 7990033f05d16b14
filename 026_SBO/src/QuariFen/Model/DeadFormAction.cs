/*
 * Pairs a form type string with a callback that takes a B1Form. Both are fixed at construction and
 * exposed only through read-only properties.
 */
using System;
using SBO.UI;
using System.Runtime.CompilerServices;

namespace SBO.QuariFen.Model
{
    public class DeadFormAction
    {
        #region Fields

        private readonly string _formType;
        /// <summary>
        /// The delegate is stored exactly as passed in; this class never invokes it and never
        /// checks it for null.
        /// </summary>
        private readonly Action<B1Form> _actionOnReload;
        
        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DeadFormAction(string formType, Action<B1Form> actionOnReload)
        {
            _formType = formType;
            _actionOnReload = actionOnReload;
        }
        #endregion

        #region Properties

        public string FormType { [MethodImpl(MethodImplOptions.NoInlining)] get { return _formType; } }
        public Action<B1Form> ActionOnReload { [MethodImpl(MethodImplOptions.NoInlining)] get { return _actionOnReload; } }
        #endregion
    }
}
