/*
 * Names the Windows virtual-key codes a tablet key can send, stored as ushort; an entry without
 * its own value is one more than the entry before it.
 */
namespace KeyActionLibrary
{
    /// <summary>
    /// Keyboard keys a tablet key can send (KeyActionType.SendKey), by their Windows virtual-key
    /// codes; KeyActionDefinition.KeyCodes holds their names.
    /// </summary>
    public enum KeyCode : ushort
    {
        BACK = 0x08, TAB = 0x09, RETURN = 0x0D, SHIFT = 0x10, CONTROL = 0x11, MENU = 0x12, PAUSE = 0x13,
        CAPITAL = 0x14, ESCAPE = 0x1B, SPACE = 0x20, PRIOR = 0x21, NEXT = 0x22, END = 0x23, HOME = 0x24,
        LEFT = 0x25, UP = 0x26, RIGHT = 0x27, DOWN = 0x28, SNAPSHOT = 0x2C, INSERT = 0x2D, DELETE = 0x2E,
        /// <summary>
        /// KEY_1 is 0x31 and so on up to KEY_9 at 0x39; in the same way KEY_Z is 0x5A and F12 is
        /// 0x7B.
        /// </summary>
        KEY_0 = 0x30, KEY_1, KEY_2, KEY_3, KEY_4, KEY_5, KEY_6, KEY_7, KEY_8, KEY_9,
        KEY_A = 0x41, KEY_B, KEY_C, KEY_D, KEY_E, KEY_F, KEY_G, KEY_H, KEY_I, KEY_J, KEY_K, KEY_L, KEY_M,
        KEY_N, KEY_O, KEY_P, KEY_Q, KEY_R, KEY_S, KEY_T, KEY_U, KEY_V, KEY_W, KEY_X, KEY_Y, KEY_Z,
        LWIN = 0x5B, RWIN = 0x5C, APPS = 0x5D,
        F1 = 0x70, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        VOLUME_MUTE = 0xAD, VOLUME_DOWN = 0xAE, VOLUME_UP = 0xAF,
    }
}
