using System;
using System.Collections.Generic;
using System.Linq;
using KeyActionLibrary;

namespace LauncherHelper
{
    /// <summary>
    /// One per tablet key (KeyName), found by the keyboard hook under its virtual-key code. A key
    /// pressed while the control center waits for a key (CaptureKey.Capture) is reported back
    /// through KeyDefinitionKonfig as CapturedKeyCode.
    /// </summary>
    public class KeyEventWrapper
    {
        public static readonly Dictionary<int, KeyEventWrapper> KeyEvents =
            Enum.GetValues(typeof(KeyName)).Cast<KeyName>().ToDictionary(k => (int)k, k => new KeyEventWrapper((int)k));

        public KeyEventWrapper(int keyCode)
        {
            KeyCode = keyCode;
        }

        public int KeyCode { get; private set; }

        public bool IsPressed { get; private set; }

        public void KeyDown()
        {
            // A held key repeats its key down; only the first one counts.
            if (IsPressed)
                return;
            IsPressed = true;

            if (KeyDefinitionKonfig.Get.CaptureKey == CaptureKey.Capture)
            {
                KeyDefinitionKonfig.Get.CapturedKeyCode = (short)KeyCode;
                KeyDefinitionKonfig.Get.CaptureKey = CaptureKey.Captured;
                KeyDefinitionKonfig.Save();
            }
        }

        public void KeyUp()
        {
            IsPressed = false;
        }
    }
}
