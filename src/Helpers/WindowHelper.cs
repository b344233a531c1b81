/*
 * Exposes the user32 SetForegroundWindow call to managed code, which asks Windows to bring the
 * window with the given handle forward.
 */
namespace Dorvefen.Printing.PSPrinterExtension.Helpers
{
    using System;
    using System.Runtime.InteropServices;

    public class WindowHelper
    {
        #region Win32 Declarations

        /// <summary>
        /// SetLastError lets a caller read the Win32 error code through Marshal.GetLastWin32Error
        /// when the call returns false.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", SetLastError = true, CallingConvention = CallingConvention.StdCall, ExactSpelling = true)]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        #endregion
    }
}
