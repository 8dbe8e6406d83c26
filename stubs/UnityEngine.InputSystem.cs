// Stand-in for the Input System package: actions and maps that fire only when enabled, fed by the
// host (the start or a test); not the real Unity Input System.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }
    public enum InputActionType { Value, Button, PassThrough }

    public class InputAction
    {
        public string name { get; }
        public InputActionMap actionMap { get; internal set; }
        bool enabledSelf;
        object value;
        internal bool pressed;
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null, string interactions = null, string processors = null, string expectedControlType = null)
        { this.name = name; }

        public bool enabled => enabledSelf || (actionMap != null && actionMap.enabled);
        public void Enable() => enabledSelf = true;
        /// <summary>
        /// Clears only the action's own flag, so while its map is enabled the action stays enabled
        /// and a held press is not canceled; the Input System's Disable turns the action off and
        /// cancels an ongoing press.
        /// </summary>
        public void Disable() { enabledSelf = false; }
        /// <summary>
        /// A stored value of another type reads as default here, whereas the Input System throws
        /// when the requested type does not match the control's value type.
        /// </summary>
        public T ReadValue<T>() where T : struct => value is T t ? t : default;

        /// <summary>Host side: a press (started, performed with the value); false if the action is disabled.</summary>
        public bool Press(object value = null)
        {
            if (!enabled) return false;
            this.value = value ?? 1f; pressed = true;
            started?.Invoke(new CallbackContext(this, InputActionPhase.Started));
            // A handler that disabled the map has canceled the press already.
            if (pressed) performed?.Invoke(new CallbackContext(this, InputActionPhase.Performed));
            return true;
        }
        /// <summary>Host side: a held stick or button that moved while held (performed only).</summary>
        public bool Move(object value)
        {
            if (!enabled) return false;
            this.value = value;
            performed?.Invoke(new CallbackContext(this, InputActionPhase.Performed));
            return true;
        }
        /// <summary>Host side: the release (canceled, value back to default).</summary>
        public bool Release()
        {
            if (!pressed) return false;
            pressed = false; this.value = null;
            if (enabled) canceled?.Invoke(new CallbackContext(this, InputActionPhase.Canceled));
            return true;
        }

        public readonly struct CallbackContext
        {
            readonly InputAction _action;
            public InputActionPhase phase { get; }
            internal CallbackContext(InputAction a, InputActionPhase p) { _action = a; phase = p; }
            public InputAction action => _action;
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() where T : struct => _action == null ? default : _action.ReadValue<T>();
            public bool ReadValueAsButton() => _action != null && _action.pressed;
        }
    }

    public class InputActionMap
    {
        public string name { get; }
        public bool enabled { get; private set; }
        readonly List<InputAction> list = new List<InputAction>();
        public InputActionMap(string name) { this.name = name; }
        public IReadOnlyList<InputAction> actions => list;
        public InputAction AddAction(string name) { var a = new InputAction(name) { actionMap = this }; list.Add(a); return a; }
        public InputAction FindAction(string name) => list.FirstOrDefault(a => a.name == name);
        public InputAction this[string name] => FindAction(name);
        public void Enable() => enabled = true;
        public void Disable() { foreach (var a in list) a.Release(); enabled = false; }
    }

    public class InputActionAsset : ScriptableObject
    {
        readonly List<InputActionMap> maps = new List<InputActionMap>();
        public IReadOnlyList<InputActionMap> actionMaps => maps;
        public InputActionMap AddActionMap(string name) { var m = new InputActionMap(name); maps.Add(m); return m; }
        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var m = maps.FirstOrDefault(x => x.name == nameOrId);
            if (m == null && throwIfNotFound) throw new ArgumentException("Cannot find action map '" + nameOrId + "'");
            return m;
        }
        public InputAction FindAction(string path)
        {
            var p = path.Split('/');
            return p.Length == 2 ? FindActionMap(p[0])?.FindAction(p[1]) : maps.Select(m => m.FindAction(path)).FirstOrDefault(a => a != null);
        }
        public InputAction this[string path] => FindAction(path);
    }

    public class PlayerInput : MonoBehaviour
    {
        public InputActionAsset actions;
        public string defaultActionMap;
        public InputActionMap currentActionMap => actions?.actionMaps.FirstOrDefault(m => m.enabled);
        public void SwitchCurrentActionMap(string mapName)
        {
            foreach (var m in actions.actionMaps) m.Disable();
            actions.FindActionMap(mapName)?.Enable();
        }
        void OnEnable() { if (defaultActionMap != null) actions?.FindActionMap(defaultActionMap)?.Enable(); }
    }

    /// <summary>
    /// Only a handful of keys exist here; the Input System's Key enum has many more, so the numeric
    /// values need not match it.
    /// </summary>
    public enum Key { None, Space, Enter, Escape, Digit1, Digit2, Digit3, Digit4, A, D, S, W, F1, F2 }
    namespace Controls
    {
        public class KeyControl
        {
            internal int pressFrame = -1, releaseFrame = -1;
            internal bool down;
            public bool isPressed => down;
            public bool wasPressedThisFrame => pressFrame == Time.frameCount;
            public bool wasReleasedThisFrame => releaseFrame == Time.frameCount;
        }
    }
    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        readonly Dictionary<Key, Controls.KeyControl> keys = new Dictionary<Key, Controls.KeyControl>();
        public Controls.KeyControl this[Key key] => keys.TryGetValue(key, out var k) ? k : keys[key] = new Controls.KeyControl();
        /// <summary>Host side: the key goes down (or up) in the frame about to run.</summary>
        public void Set(Key key, bool down)
        {
            var k = this[key];
            if (down && !k.down) k.pressFrame = Time.frameCount + 1;
            if (!down && k.down) k.releaseFrame = Time.frameCount + 1;
            k.down = down;
        }
    }
}
