/*
 * Handles low-level keyboard hook callbacks. It reads the key record from lParam, passes key-down
 * and key-up messages to any wrapper registered for that virtual key, and swallows the key when a
 * matching configured action has a type other than None.
 */
using KeyActionLibrary;
using System;
using System.Linq;
using System.Runtime.InteropServices;


namespace LauncherHelper
{
    public class HookHelperClass
    {
        
        public static IntPtr HookFunction(int code, IntPtr wParam, IntPtr lParam)
        {
            KeyEventWrapper wrap;
            KBDLLHOOKSTRUCT keyInfo = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(KBDLLHOOKSTRUCT));

            if (KeyEventWrapper.KeyEvents.TryGetValue(keyInfo.vkCode, out wrap))
            {
                // SingleOrDefault yields null when no definition matches, and throws when more
                // than one does.
                KeyActionDefinition action = KeyDefinitionKonfig.Get.KeyActions.SingleOrDefault(x => (int)x.Name == wrap.KeyCode);

                if (wParam.ToInt32() == (int)WM.WM_KEYDOWN)
                {
                    wrap.KeyDown();
                }

                if (wParam.ToInt32() == (int)WM.WM_KEYUP)
                {
                    wrap.KeyUp();
                }

                if (action != null && action.ActionType != KeyActionType.None)
                {
                    // A nonzero return stops the key from reaching later hooks and the target
                    // window.
                    return new IntPtr(1);
                }
            }
            return WinApi.CallNextHookEx(IntPtr.Zero, code, wParam, lParam);
        }

    }
}
