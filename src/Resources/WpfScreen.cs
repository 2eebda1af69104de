/*
 * Wraps Windows Forms screen data in WPF's Rect type, one object per monitor with its primary flag
 * and working area.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace medicine.Resources
{
    /// <summary>
    /// A monitor, read from Windows Forms' Screen.
    /// </summary>
    public class WpfScreen
    {
        public bool IsPrimary { get; private set; }
        public Rect WorkingArea { get; private set; }

        public static IEnumerable<WpfScreen> AllScreens()
        {
            // Select is lazy, so each enumeration reads Screen.AllScreens again; the values are
            // copied as Screen gives them, in device pixels.
            return System.Windows.Forms.Screen.AllScreens.Select(s => new WpfScreen
            {
                IsPrimary = s.Primary,
                WorkingArea = new Rect(s.WorkingArea.X, s.WorkingArea.Y, s.WorkingArea.Width, s.WorkingArea.Height)
            });
        }
    }
}
