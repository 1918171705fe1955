using System;
using System.Runtime.InteropServices;

namespace NuiKinect
{
    /// <summary>
    /// The keys the game controller presses, each valued by its scan code, which games read.
    /// </summary>
    public enum KeyboardInputSequence : ushort
    {
        Escape = 0x01,
        Enter = 0x1C,
        A = 0x1E,
        S = 0x1F,
        Up = 0x48,
        Left = 0x4B,
        Right = 0x4D,
        Down = 0x50
    }

    /// <summary>
    /// Windows keyboard injection through user32 SendInput.
    /// </summary>
    public static class KeyboardInjection
    {
        private const uint InputKeyboard = 1;
        private const uint KeyEventFExtendedKey = 0x0001;
        private const uint KeyEventFKeyUp = 0x0002;
        private const uint KeyEventFScanCode = 0x0008;

        /// <summary>
        /// Presses the key while pressed is true and releases it when it is false. The arrows are
        /// extended keys.
        /// </summary>
        public static void Send(KeyboardInputSequence key, bool pressed)
        {
            uint flags = KeyEventFScanCode;
            if (key == KeyboardInputSequence.Up || key == KeyboardInputSequence.Down
                || key == KeyboardInputSequence.Left || key == KeyboardInputSequence.Right)
            {
                flags |= KeyEventFExtendedKey;
            }

            if (!pressed)
            {
                flags |= KeyEventFKeyUp;
            }

            Input[] inputs = { new Input { type = InputKeyboard, ki = new KeyboardInput { wScan = (ushort)key, dwFlags = flags } } };
            SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(typeof(Input)));
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint nInputs, Input[] pInputs, int cbSize);

        [StructLayout(LayoutKind.Sequential)]
        private struct KeyboardInput
        {
            public ushort wVk;
            public ushort wScan;
            public uint dwFlags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        /// <summary>
        /// INPUT holding a KEYBDINPUT. Its union is as long as MOUSEINPUT, its largest member, which
        /// is 8 bytes longer than KEYBDINPUT: 40 bytes in all on 64-bit Windows, 28 on 32-bit.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct Input
        {
            public uint type;
            public KeyboardInput ki;
            private uint unionTail1;
            private uint unionTail2;
        }
    }
}
