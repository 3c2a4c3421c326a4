// Stand-in for the Unity engine's input system, not the engine: an enabled action hears the values
// that a host sends to its binding path; performed fires for a value, canceled for zero.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public readonly string name;
        private readonly string _binding;
        private Vector2 _value;

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        public InputAction(string name = null, string binding = null)
        {
            this.name = name;
            _binding = binding;
        }

        public void Enable()
        {
            if (!InputSystem.Enabled.Contains(this)) InputSystem.Enabled.Add(this);
        }

        public void Disable()
        {
            InputSystem.Enabled.Remove(this);
        }

        public T ReadValue<T>() where T : struct
        {
            return typeof(T) == typeof(float) ? (T)(object)_value.x : (T)(object)_value;
        }

        internal void Receive(string path, Vector2 value)
        {
            if (path != _binding) return;
            _value = value;
            if (value == Vector2.zero) canceled?.Invoke(new CallbackContext(this));
            else performed?.Invoke(new CallbackContext(this));
        }

        public struct CallbackContext
        {
            private readonly InputAction _action;

            internal CallbackContext(InputAction action)
            {
                _action = action;
            }

            public T ReadValue<T>() where T : struct
            {
                return _action.ReadValue<T>();
            }
        }
    }

    public static class InputSystem
    {
        internal static readonly List<InputAction> Enabled = new List<InputAction>();

        // What a host calls: a control's value, by binding path, such as "<Keyboard>/e".
        public static void Send(string path, Vector2 value)
        {
            foreach (var action in Enabled.ToArray()) action.Receive(path, value);
        }
    }
}
