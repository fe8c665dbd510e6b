// Stand-in for UnityEngine.UI Selectable, ColorBlock, Button, Slider and Toggle (Unity UI): state and events, no input.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct ColorBlock
	{
		public Color pressedColor { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		Image targetImage;
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; }
		// The editor sets the target graphic to the object's own Image when the component is added.
		public Image image { get => targetImage ?? GetComponent<Image>(); set => targetImage = value; }
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }
		float val, max = 1f;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float maxValue { get => max; set { if (max == value) return; max = value; Set(val); } }
		// As in Unity: clamped to the range; a change raises onValueChanged.
		public float value { get => val; set => Set(value); }

		void Set(float input)
		{
			float v = Mathf.Clamp(input, 0f, max);
			if (v == val) return;
			val = v;
			onValueChanged.Invoke(v);
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		bool on = true;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
	}
}
