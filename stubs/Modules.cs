// Stand-in for Unity's input, rendering, animation, audio and UI modules and for the packages that the
// scripts use (not Unity's code): no device, no renderer, no sound; values are kept for the scripts and
// the host to read.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { U }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    /// <summary>
    /// The old input API; the host sets the held axes, and the buttons, keys and scroll of one frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> buttonsDown = new HashSet<string>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static Vector2 mouseScrollDelta;

        /// <summary>
        /// An axis that was never set reads 0 here, and an unknown button is simply not down,
        /// unlike Unity, which throws an ArgumentException for an axis or button missing from the
        /// Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);

        internal static void EndFrame()
        {
            buttonsDown.Clear();
            keysUp.Clear();
            mouseScrollDelta = default;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class SerializeField : Attribute { }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class ExecuteInEditMode : Attribute { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => Engine.objects.Where(o => o.CompareTag("MainCamera")).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled);
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
    }

    public struct GradientAlphaKey
    {
        public float alpha, time;
    }

    public class Gradient
    {
        /// <summary>
        /// These keys change only through SetKeys here, unlike Unity, where colorKeys and alphaKeys
        /// also have setters and each read returns a fresh copy of the array.
        /// </summary>
        public GradientColorKey[] colorKeys { get; private set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; private set; } = new GradientAlphaKey[0];

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = (GradientColorKey[])colorKeys.Clone();
            this.alphaKeys = (GradientAlphaKey[])alphaKeys.Clone();
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float max = 1, current;
        public float maxValue { get => max; set { max = value; current = Mathf.Clamp(current, 0, max); } }
        public float value { get => current; set => current = Mathf.Clamp(value, 0, max); }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is made at the end of the frame.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public interface ISelectHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class EventSystem : MonoBehaviour
    {
        GameObject selected;

        public static EventSystem current => Engine.objects.Select(o => o.GetComponent<EventSystem>()).FirstOrDefault(e => e != null && e.isActiveAndEnabled);

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected) return;
            GameObject old = this.selected;
            this.selected = selected;
            if (old != null) foreach (var h in old.components.OfType<IDeselectHandler>()) h.OnDeselect(new BaseEventData(this));
            if (selected != null) foreach (var h in selected.components.OfType<ISelectHandler>()) h.OnSelect(new BaseEventData(this));
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class InputActionAsset
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();
        public InputActionMap FindActionMap(string nameOrId) => maps.FirstOrDefault(m => m.name == nameOrId);

        public InputActionMap AddActionMap(string name)
        {
            maps.Add(new InputActionMap { name = name });
            return maps.Last();
        }
    }

    public class InputActionMap
    {
        public string name;
        readonly List<InputAction> actions = new List<InputAction>();
        public InputAction FindAction(string nameOrId) => actions.FirstOrDefault(a => a.name == nameOrId);

        public InputAction AddAction(string name)
        {
            actions.Add(new InputAction { name = name });
            return actions.Last();
        }
    }

    /// <summary>
    /// The host fires performed and canceled, which an action that is not enabled ignores, and sets its value.
    /// </summary>
    public class InputAction
    {
        public struct CallbackContext { }

        public string name;
        public bool enabled { get; private set; }
        public object value;
        public event Action<CallbackContext> performed, canceled;

        public void Enable() => enabled = true;
        public T ReadValue<T>() where T : struct => value is T v ? v : default;

        public void Perform()
        {
            if (enabled) performed?.Invoke(new CallbackContext());
        }

        public void Cancel()
        {
            if (enabled) canceled?.Invoke(new CallbackContext());
        }
    }

    public struct InputActionProperty
    {
        public InputActionProperty(InputAction action) => this.action = action;
        public InputAction action { get; }
    }
}

namespace UnityEngine.XR.Interaction.Toolkit
{
    public class XRRayInteractor : MonoBehaviour
    {
        public float maxRaycastDistance = 30;
        public bool TryGetCurrent3DRaycastHit(out RaycastHit raycastHit) => Physics.Raycast(transform.position, transform.forward, out raycastHit, maxRaycastDistance);
    }

    public class XRInteractorLineVisual : MonoBehaviour
    {
        public Gradient invalidColorGradient = new Gradient();
    }
}

namespace Unity.VisualScripting
{
    public static class UnityObjectUtility
    {
        public static bool IsDestroyed(this UnityEngine.Object target) => target.destroyed;
    }
}
