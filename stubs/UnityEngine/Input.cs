// Stand-in for UnityEngine.Input and Touch (Unity is not on this machine): one finger, fed by Host.Touch/
// Click as a queue of frames (Began, then Ended the frame after); the mouse is simulated from it as Unity
// does on a device (button 0 down on Began, up on Ended, mousePosition the last touch position).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // One frame of pointer input: a touch phase at a screen position, over a UI object or not, or a
        // drag start on a UI object (no touch).
        internal struct PointerFrame
        {
            public TouchPhase Phase;
            public Vector2 Position;
            public GameObject UI;
            public bool Drag;
        }

        internal static readonly Queue<PointerFrame> s_Queue = new Queue<PointerFrame>();
        static Touch[] s_Touches = new Touch[0];
        static bool s_Down, s_Up, s_Held;
        static Vector3 s_MousePosition;

        public static int touchCount => s_Touches.Length;
        public static Vector3 mousePosition => s_MousePosition;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        public static bool GetMouseButton(int button) => button == 0 && s_Held;

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length)
                throw new System.ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        // Host, at the start of a frame: this frame's input (null when nothing is queued).
        internal static PointerFrame? NextFrame()
        {
            s_Down = s_Up = false;
            s_Touches = new Touch[0];
            if (s_Queue.Count == 0)
                return null;
            PointerFrame f = s_Queue.Dequeue();
            if (f.Drag)
                return f;
            s_Touches = new[] { new Touch { fingerId = 0, position = f.Position, phase = f.Phase } };
            s_MousePosition = new Vector3(f.Position.x, f.Position.y, 0f);
            s_Down = f.Phase == TouchPhase.Began;
            s_Up = f.Phase == TouchPhase.Ended;
            s_Held = f.Phase != TouchPhase.Ended;
            return f;
        }

        internal static void Reset()
        {
            s_Queue.Clear();
            s_Touches = new Touch[0];
            s_Down = s_Up = s_Held = false;
            s_MousePosition = Vector3.zero;
        }
    }
}
