using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ControlCenterInterfaces
{
    /// <summary>
    /// Position of the lock notice on one screen: X is the right edge and Y the top, in device
    /// pixels. Index counts the screens from 1.
    /// </summary>
    public class WindowPosition
    {
        public int Index { get; set; }
        public string DeviceName { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
    }

    /// <summary>
    /// Whether the lock notice is shown (HID lock), and where on each screen.
    /// </summary>
    public class LockDisplayKonfig : IKonfiguration
    {
        private const string Filename = "LockDisplayKonfig.xml";
        private static bool global = true;

        public static LockDisplayKonfig Get
        {
            get { return Konfigurationsverwaltung.GibKonfig<LockDisplayKonfig>(Filename, global); }
        }

        public static void Save()
        {
            Konfigurationsverwaltung.SchreibeKonfig(Filename, global);
        }

        public bool IsActive { get; set; }
        public List<WindowPosition> WindowPositions { get; set; }

        /// <summary>
        /// A screen without a stored position gets the top right corner of its working area.
        /// </summary>
        public void GetWindowPosition(int index, out double x, out double y)
        {
            var position = WindowPositions.FirstOrDefault(p => p.Index == index);
            if (position == null)
            {
                var screens = Screen.AllScreens;
                var area = index >= 1 && index <= screens.Length ? screens[index - 1].WorkingArea : Screen.PrimaryScreen.WorkingArea;
                position = new WindowPosition { Index = index, DeviceName = string.Empty, X = area.Right, Y = area.Top };
                WindowPositions.Add(position);
            }
            x = position.X;
            y = position.Y;
        }

        public void SetWindowPosition(string deviceName, int index, double x, double y)
        {
            var position = WindowPositions.FirstOrDefault(p => p.Index == index);
            if (position == null)
            {
                position = new WindowPosition { Index = index };
                WindowPositions.Add(position);
            }
            position.DeviceName = deviceName;
            position.X = x;
            position.Y = y;
            Save();
        }

        /// <summary>
        /// Drops the positions of screens that are gone and saves the rest, so one position is
        /// kept per screen.
        /// </summary>
        public void UpdateWindowPositions()
        {
            var screenCount = Screen.AllScreens.Length;
            WindowPositions.RemoveAll(p => p.Index < 1 || p.Index > screenCount);
            Save();
        }

        public void Init()
        {
            IsActive = true;
            WindowPositions = new List<WindowPosition>();
        }

        public static event Action KonfigLoaded;

        public void Loaded()
        {
            KonfigLoaded?.Invoke();
        }
    }
}
