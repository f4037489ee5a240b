// Stand-in for the InControl input library: one device whose controls take, at each
// InputManager.Update, the state that the host holds in UnityEngine.Input for the frame. Only the
// members the game's scripts call.
using System.Collections.Generic;

namespace InControl {
	public enum InputControlType {
		Action1,
		Action2,
		Action3,
		Action4,
		DPadUp,
		DPadDown,
		LeftStickX,
		LeftStickY,
		Start,
		Select
	}

	public class InputControl {
		readonly string _name;
		bool _wasPressed;
		float _value;

		internal InputControl(InputControlType type) {
			_name = type.ToString();
		}

		/// <summary>True on the update that the control goes down.</summary>
		public bool WasPressed {
			get { return _wasPressed; }
		}

		public bool IsPressed {
			get { return _value != 0f; }
		}

		public float Value {
			get { return _value; }
		}

		internal void Update(bool invert) {
			float value;
			if (!UnityEngine.Input.values.TryGetValue(_name, out value)) {
				value = UnityEngine.Input.held.Contains(_name) ? 1f : 0f;
			}
			if (invert) {
				value = -value;
			}
			_wasPressed = value != 0f && _value == 0f;
			_value = value;
		}

		public static implicit operator bool(InputControl control) {
			return control.IsPressed;
		}

		public static implicit operator float(InputControl control) {
			return control.Value;
		}
	}

	public class InputDevice {
		readonly Dictionary<InputControlType, InputControl> _controls = new Dictionary<InputControlType, InputControl>();

		public InputDevice() {
			foreach (InputControlType type in System.Enum.GetValues(typeof(InputControlType))) {
				_controls[type] = new InputControl(type);
			}
		}

		public InputControl GetControl(InputControlType type) {
			return _controls[type];
		}

		public InputControl Action1 { get { return _controls[InputControlType.Action1]; } }
		public InputControl Action2 { get { return _controls[InputControlType.Action2]; } }
		public InputControl Action3 { get { return _controls[InputControlType.Action3]; } }
		public InputControl Action4 { get { return _controls[InputControlType.Action4]; } }
		public InputControl DPadUp { get { return _controls[InputControlType.DPadUp]; } }
		public InputControl DPadDown { get { return _controls[InputControlType.DPadDown]; } }
		public InputControl LeftStickX { get { return _controls[InputControlType.LeftStickX]; } }
		public InputControl LeftStickY { get { return _controls[InputControlType.LeftStickY]; } }

		internal void Update() {
			foreach (KeyValuePair<InputControlType, InputControl> c in _controls) {
				c.Value.Update(InputManager.InvertYAxis && c.Key == InputControlType.LeftStickY);
			}
		}
	}

	public static class InputManager {
		static InputDevice _device = new InputDevice();

		public static bool InvertYAxis;

		/// <summary>
		/// This is always the one device made in this stub. InControl instead switches ActiveDevice
		/// to the device most recently used.
		/// </summary>
		public static InputDevice ActiveDevice {
			get { return _device; }
		}

		public static void Setup() {
			_device = new InputDevice();
		}

		public static void Update() {
			_device.Update();
		}
	}
}
