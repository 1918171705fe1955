/*
 * Simulates Windows touch input through user32 for two contacts, one per hand. The constructor
 * registers the process for two contacts. UpdatePointerTouchInfos rewrites one slot of a shared
 * two-element array of POINTER_TOUCH_INFO structs. InjectPointerTouchInfos then hands the whole
 * array to InjectTouchInput in one call. Both slots are sent on every injection, so the caller
 * updates each contact it needs before injecting.
 */
using System;
using System.Runtime.InteropServices;

namespace NuiKinect.Services
{
    /// <summary>
    /// The POINTER_FLAG values of Windows that the touch contacts use.
    /// </summary>
    [Flags]
    public enum PointerFlags : uint
    {
        INRANGE = 0x00000002,
        INCONTACT = 0x00000004,
        DOWN = 0x00010000,
        UPDATE = 0x00020000,
        UP = 0x00040000
    }

    /// <summary>
    /// Injects two Windows touch contacts through user32, id 0 for the left hand and id 1 for the
    /// right. Each contact is set with UpdatePointerTouchInfos and both are injected together.
    /// </summary>
    public class TouchInjectionService
    {
        /// <summary>
        /// Feedback mode passed to InitializeTouchInjection together with the contact count.
        /// </summary>
        private const uint TouchFeedbackDefault = 0x1;
        private const uint PointerTypeTouch = 2;
        /// <summary>
        /// Only orientation is marked as meaningful in the touch mask, so the contact rectangles
        /// and pressure are left zero.
        /// </summary>
        private const uint TouchMaskOrientation = 0x2;

        /// <summary>
        /// The slot index is the contact id, so valid ids are 0 and 1; any other id throws
        /// IndexOutOfRangeException when the slot is first indexed.
        /// </summary>
        private readonly PointerTouchInfo[] contacts = new PointerTouchInfo[2];

        public TouchInjectionService()
        {
            // Registers as many contacts as the array holds, two, which is the count passed on
            // every injection.
            InitializeTouchInjection((uint)this.contacts.Length, TouchFeedbackDefault);
        }

        /// <summary>
        /// Only the fields below are written; frameId, the rectangles, pressure and the rest keep
        /// what they held, zero from array creation. The caller supplies the whole flag set, for
        /// example DOWN | INRANGE | INCONTACT to press, UPDATE | INRANGE | INCONTACT to move and UP
        /// to lift.
        /// </summary>
        public void UpdatePointerTouchInfos(int x, int y, int id, uint orientation, PointerFlags flags)
        {
            this.contacts[id].pointerInfo.pointerType = PointerTypeTouch;
            // Using the slot index as pointerId keeps each contact's id matched to its slot across
            // frames.
            this.contacts[id].pointerInfo.pointerId = (uint)id;
            this.contacts[id].pointerInfo.pointerFlags = flags;
            this.contacts[id].pointerInfo.ptPixelLocation = new NativePoint { x = x, y = y };
            this.contacts[id].touchMask = TouchMaskOrientation;
            this.contacts[id].orientation = orientation;
        }

        public void InjectPointerTouchInfos()
        {
            // Both contacts are injected together as one frame of input.
            InjectTouchInput((uint)this.contacts.Length, this.contacts);
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool InitializeTouchInjection(uint maxCount, uint dwMode);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool InjectTouchInput(uint count, [In] PointerTouchInfo[] contacts);

        /// <summary>
        /// Sequential layout keeps the managed field order equal to the native one that user32
        /// reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct NativePoint
        {
            public int x;
            public int y;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct NativeRect
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// POINTER_INFO: every field is declared so that the layout is the one Windows reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PointerInfo
        {
            public uint pointerType;
            public uint pointerId;
            public uint frameId;
            public PointerFlags pointerFlags;
            /// <summary>
            /// IntPtr fields take the pointer size of the process, so the struct offsets stay right
            /// on both 32- and 64-bit.
            /// </summary>
            public IntPtr sourceDevice;
            public IntPtr hwndTarget;
            public NativePoint ptPixelLocation;
            public NativePoint ptHimetricLocation;
            public NativePoint ptPixelLocationRaw;
            public NativePoint ptHimetricLocationRaw;
            public uint dwTime;
            public uint historyCount;
            public int inputData;
            public uint dwKeyStates;
            public ulong performanceCount;
            public int buttonChangeType;
        }

        /// <summary>
        /// POINTER_TOUCH_INFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct PointerTouchInfo
        {
            public PointerInfo pointerInfo;
            public uint touchFlags;
            public uint touchMask;
            public NativeRect rcContact;
            public NativeRect rcContactRaw;
            /// <summary>
            /// Read by Windows because touchMask marks orientation as valid.
            /// </summary>
            public uint orientation;
            public uint pressure;
        }
    }
}
