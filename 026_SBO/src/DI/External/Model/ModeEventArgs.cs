using System;

namespace SBO.DI.External.Model
{
    /// <summary>
    /// Tells the window around a login control how much wider (or narrower, when negative) the
    /// control became when it switched mode.
    /// </summary>
    public class ModeEventArgs : EventArgs
    {
        public ModeEventArgs(int changeInWidth)
        {
            ChangeInWidth = changeInWidth;
        }

        public int ChangeInWidth { get; private set; }
    }
}
