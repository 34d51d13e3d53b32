/*
 * Static helpers report the primary screen's pixel size, the number of screens and the first
 * screen's device name. They also read the desktop DPI after marking the process DPI-aware, so
 * Windows reports the real scaling rather than 96.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ResolutionLibrary
{
    public class ScreenResolution
    {

        [DllImport("user32.dll")]
        internal static extern bool SetProcessDPIAware();

        public static int GetWidth()
        {
            return Screen.PrimaryScreen.Bounds.Width;
        }

        public static int GetHeight()
        {
            return Screen.PrimaryScreen.Bounds.Height;
        }

        public static float GetDPIX()
        {
            // Must run before the Graphics is created. Width and height getters skip it, so their
            // values may differ depending on whether a DPI getter ran first.
            SetProcessDPIAware();
            // IntPtr.Zero yields a desktop Graphics, disposed on return.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                float dpiX;

                dpiX = graphics.DpiX;

                return dpiX;
            }
        }

        public static float GetDPIY()
        {
            SetProcessDPIAware();
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                float dpiY;

                dpiY = graphics.DpiY;

                return dpiY;
            }
        }

        public static int GetScreenCount()
        {
            Screen[] sc;
            sc = Screen.AllScreens;
            return sc.Length;
        }

        public static string GetScreenName()
        {
            Screen[] sc;
            sc = Screen.AllScreens;
            // Entry 0 of AllScreens, not necessarily the primary screen.
            return sc[0].DeviceName;
        }
    }
}
