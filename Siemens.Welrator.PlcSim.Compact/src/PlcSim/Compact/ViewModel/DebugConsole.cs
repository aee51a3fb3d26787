/*
 * Shows or hides a console window for the process, allocating it on first use. All window work is
 * marked Conditional("DEBUG"), so it exists only in DEBUG builds.
 */
using System;
using System.Diagnostics;
using GalaSoft.MvvmLight;
using Siemens.Welrator.PlcSim.Compact.Native;

namespace PlcSim.Compact.ViewModel
{
    public class DebugConsole : ObservableObject
    {
        private bool _visible;
        public bool IsVisible
        {
            get => _visible;
            set
            {
                if (_visible == value)
                {
                    return;
                }
                // In non-DEBUG builds this call is removed, so _visible never changes and the
                // setter only raises PropertyChanged.
                Show(value);
                RaisePropertyChanged(nameof(IsVisible));
            }
        }

        [Conditional("DEBUG")]
        private void Show(bool visible = true)
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            // Init sets _visible to true for a freshly allocated console. Example: the first
            // IsVisible = true allocates the console, _visible becomes true, and no ShowWindow
            // call follows.
            Init();
            if (_visible == visible)
            {
                return;
            }

            User32.ShowWindow(ConsoleHwnd, visible ? ShowWindowCommands.SW_SHOWNORMAL : ShowWindowCommands.SW_HIDE);
            _visible = visible;
        }

        private IntPtr ConsoleHwnd;
        private void Init()
        {
            if (ViewModelBase.IsInDesignModeStatic)
            {
                return;
            }

            // The console is allocated once, and later calls reuse the stored window handle.
            if(ConsoleHwnd != IntPtr.Zero)
            {
                return;
            }
            Kernel32.AllocConsole();
            ConsoleHwnd = Kernel32.GetConsoleWindow();
            _visible = true;
        }
    }
}
