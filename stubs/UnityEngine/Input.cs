// Stand-in for the Unity engine: Input (set by the host), Screen, Camera (orthographic mapping), immediate-mode GUI buttons.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
        static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetMouseButton(int button) { return held[button]; }
        public static bool GetMouseButtonDown(int button) { return down[button]; }
        public static bool GetMouseButtonUp(int button) { return up[button]; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        /// <summary>
        /// Host-driven: a state change sets the down or up flag, which stays set until EndFrame
        /// clears it.
        /// </summary>
        public static void SetMouseButton(int button, bool isDown)
        {
            if (held[button] == isDown) return;
            held[button] = isDown;
            (isDown ? down : up)[button] = true;
        }

        public static void PressKey(KeyCode key) { keys.Add(key); }

        internal static void EndFrame()
        {
            down = new bool[3];
            up = new bool[3];
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            held = new bool[3];
            mousePosition = acceleration = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 with dpi 0 in this stub, whatever the display.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
        public static float dpi { get { return 0; } }
        public static bool fullScreen { get; set; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 3.5f / 0.5625f;
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                    foreach (Camera c in go.GetComponents<Camera>())
                        if (c.enabled) return c;
                return null;
            }
        }

        public float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

        /// <summary>
        /// Always maps as an orthographic camera from orthographicSize and aspect.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float w = Screen.width * rect.width, h = Screen.height * rect.height;
            return new Vector3(Screen.width * rect.x + (p.x / (orthographicSize * aspect) + 1) * 0.5f * w,
                Screen.height * rect.y + (p.y / orthographicSize + 1) * 0.5f * h, p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            float w = Screen.width * rect.width, h = Screen.height * rect.height;
            float x = ((position.x - Screen.width * rect.x) / w * 2 - 1) * orthographicSize * aspect;
            float y = ((position.y - Screen.height * rect.y) / h * 2 - 1) * orthographicSize;
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * new Vector3(x, y, 0.3f), r * Vector3.forward);
        }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Vector3 m = Input.mousePosition;
            return Input.GetMouseButtonDown(0) && position.Contains(new Vector2(m.x, Screen.height - m.y));
        }

        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public static void Label(Rect position, string text) { }
    }
}
