// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): only
// the members the scripts and the example call.
namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public class UnityEvent {
		UnityAction calls;
		public void AddListener (UnityAction call) => calls += call;
		public void Invoke () => calls?.Invoke ();
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData {}
	public interface IPointerEnterHandler { void OnPointerEnter (PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit (PointerEventData eventData); }
}

namespace UnityEngine.UI {
	using UnityEngine.Events;

	public class Slider : Behaviour {
		/// <summary>
		/// Unity's Slider clamps to its own minValue..maxValue and raises onValueChanged, but this
		/// stub always clamps to 0..1 and raises nothing.
		/// </summary>
		float current;
		/// <summary>Kept from 0 to 1.</summary>
		public float value { get => current; set => current = Mathf.Clamp (value, 0, 1); }
	}

	public class Text : Behaviour {
		public string text;
	}

	public class Button : Behaviour {
		public bool interactable = true;
		public UnityEvent onClick = new UnityEvent ();
	}
}

namespace UnityEngine {
	public class RectTransform : Component {
		public Vector2 anchoredPosition;
	}
}
