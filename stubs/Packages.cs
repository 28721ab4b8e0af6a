// Stand-in for the Unity packages the scripts use: UI (UnityEngine.UI), TextMeshPro (TMPro), the Input
// System (UnityEngine.InputSystem) and Cinemachine (Unity.Cinemachine). Not those packages: only the
// members src/ calls, plus the keyboard setter the host needs.
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour { public RectTransform content; }
    public class Image : MonoBehaviour { public Sprite sprite; }
    public class RawImage : MonoBehaviour { public Texture texture; }
}

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        private const float LINE_HEIGHT = 20f;

        public string text { get; set; } = "";
        public float preferredHeight { get; private set; }

        /// <summary>Lays the text out again: one line height for each of its lines.</summary>
        public void ForceMeshUpdate() => preferredHeight = text.Split('\n').Length * LINE_HEIGHT;
    }

    public class TMP_InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        public SubmitEvent onSubmit = new();
        public OnChangeEvent onValueChanged = new();
        private string m_text = "";

        /// <summary>Every change raises onValueChanged.</summary>
        public string text
        {
            get => m_text;
            set
            {
                if (m_text == value)
                    return;
                m_text = value;
                onValueChanged.Invoke(value);
            }
        }

        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class KeyControl
    {
        public bool isPressed { get; internal set; }
        public bool wasPressedThisFrame { get; internal set; }
    }
}

namespace UnityEngine.InputSystem
{
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();

        public KeyControl altKey { get; } = new();
        public KeyControl wKey { get; } = new();
        public KeyControl aKey { get; } = new();
        public KeyControl sKey { get; } = new();
        public KeyControl dKey { get; } = new();
        public KeyControl enterKey { get; } = new();
        public KeyControl escapeKey { get; } = new();

        /// <summary>Set by the host before each frame: the given keys are held, every other key is up.</summary>
        public void Hold(params KeyControl[] keys)
        {
            foreach (KeyControl key in new[] { altKey, wKey, aKey, sKey, dKey, enterKey, escapeKey })
            {
                bool down = keys.Contains(key);
                key.wasPressedThisFrame = down && !key.isPressed;
                key.isPressed = down;
            }
        }
    }
}

namespace Unity.Cinemachine
{
    public struct PrioritySettings { public int Value; }

    public class CinemachineCamera : MonoBehaviour
    {
        private static int s_prioritized;
        internal int m_prioritizedAt;

        public PrioritySettings Priority;

        /// <summary>Puts this camera ahead of the others of the same priority.</summary>
        public void Prioritize() => m_prioritizedAt = ++s_prioritized;
    }

    public class CinemachineBrain : MonoBehaviour
    {
        /// <summary>The enabled camera with the highest priority, the one prioritized last among equals.</summary>
        public CinemachineCamera ActiveVirtualCamera => Object.FindObjectsOfType<CinemachineCamera>().Where(c => c.enabled)
            .OrderByDescending(c => c.Priority.Value).ThenByDescending(c => c.m_prioritizedAt).FirstOrDefault();
    }
}
