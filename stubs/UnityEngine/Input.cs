// Stand-in for the Unity engine: Input (mouse button 0, pointer position, keys), fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        private static bool held;
        private static bool down;
        private static bool up;
        private static Vector3 pointer;
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return pointer; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && (held || down);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        // Host side: the pointer (screen pixels, origin bottom left) and whether it is held, for the
        // next Engine.Step; a change of held gives a down or up edge on that Step only.
        public static void SetPointer(bool isHeld, Vector3 position)
        {
            if (isHeld && !held)
            {
                down = true;
            }
            if (!isHeld && held)
            {
                up = true;
            }
            held = isHeld;
            pointer = position;
        }

        // Host side: the key reads as pressed during the next Engine.Step only.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        internal static void EndFrame()
        {
            down = false;
            up = false;
            keysDown.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held = false;
            pointer = new Vector3(0f, 0f, 0f);
        }
    }
}
