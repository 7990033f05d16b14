/*
 * Reports whether the running process is 64-bit, using the pointer size: IntPtr.Size is 8 bytes
 * only in a 64-bit process.
 */
using System;

namespace SBO.Enviroment
{
    public static class AddonProcess
    {
        public static bool Is64BitProcess 
        {
            get
            {
                // Current process is 64-Bit
                if (IntPtr.Size == 8)
                    return true;
                else
                    return false;
            }
        }


    }
}
