/*
 * Three exceptions with fixed messages for cases where SetNextAutoNumber cannot run: a form not in
 * add mode, a form without BrowseBy set, and a system form. Each has only a parameterless
 * constructor, so its message cannot be changed.
 */
using System;

namespace SBO
{
    public class SetNextAutoNumberNotInAddModeException : Exception
    {
        public SetNextAutoNumberNotInAddModeException()
            : base("Can't SetNextAutoNumber on a form that is not in add mode") 
        {
        }
    }

    public class SetNextAutoNumberNoBrowseByException : Exception
    {
        public SetNextAutoNumberNoBrowseByException()
            : base("Can't SetNextAutoNumber on a form that does not have the BrowseBy property set")
        {
        }
    }

    public class SetNextAutoNumberSystemFormException : Exception
    {
        public SetNextAutoNumberSystemFormException()
            : base("Can't SetNextAutoNumber on a system form")
        {
        }
    }
}
