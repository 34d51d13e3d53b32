// Stand-in for the Monitorproperty device query library: the resolution comes from the primary screen
// (needs an X display), the physical size in cm from the settings MONITOR_WIDTH_CM and
// MONITOR_HEIGHT_CM; 0 where unknown, so the caller falls back to the size the user enters.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace Monitorproperty
{
    public class Monitorproperty
    {
        private static Monitorproperty instance;

        public static Monitorproperty Instance()
        {
            if (instance == null)
            {
                instance = new Monitorproperty();
            }
            return instance;
        }

        public float SizeWidth
        {
            get { return Setting("MONITOR_WIDTH_CM"); }
        }

        public float SizeHight
        {
            get { return Setting("MONITOR_HEIGHT_CM"); }
        }

        public int getScreenResolvingPowerX()
        {
            return Screen.PrimaryScreen.Bounds.Width;
        }

        public int getScreenResolvingPowerY()
        {
            return Screen.PrimaryScreen.Bounds.Height;
        }

        private static float Setting(string name)
        {
            float value;
            return float.TryParse(Environment.GetEnvironmentVariable(name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }
}
