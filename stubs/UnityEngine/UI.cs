// Stand-in for Unity's UI (Text, Image, Toggle, Button, Scrollbar, Outline, CanvasScaler), its
// events (UnityEvent with handlers set in layout files) and its event system, which sends
// pointer down, up, click, enter, exit and drag to the topmost UI object under the touch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	/// <summary>A handler set in a layout: a method by name on a script of an object, with an optional fixed argument.</summary>
	public class PersistentCall
	{
		public GameObject target;
		public string component, method;
		public object argument;
		public bool hasArgument;

		public void Invoke(object dynamicArgument)
		{
			if (target == null) return;
			Component c = target.GetComponent(component);
			if (c == null) { Debug.LogError("no " + component + " on " + target.name + " for " + method); return; }
			MethodInfo m = Engine.FindMethod(c.GetType(), method, 1) ?? Engine.FindMethod(c.GetType(), method, 0);
			object arg = hasArgument ? argument : dynamicArgument;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Layout.ConvertArgument(arg, m.GetParameters()[0].ParameterType) };
			Engine.Invoke(c, m, args);
		}
	}

	public class UnityEventBase
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		internal void InvokePersistent(object arg) { foreach (PersistentCall c in persistentCalls.ToArray()) c.Invoke(arg); }
	}

	public class UnityEvent : UnityEventBase
	{
		public void Invoke() { InvokePersistent(null); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 value) { InvokePersistent(value); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		/// <summary>
		/// The texture's pixel size is used here, and a stub texture is 64 by 64 unless set.
		/// Unity's SetNativeSize uses the sprite's own rect and its pixels per unit.
		/// </summary>
		public void SetNativeSize() { if (sprite != null) ((RectTransform)transform).sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height); }
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		internal virtual void Click() { }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		internal override void Click() { if (interactable) onClick.Invoke(); }
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;
		/// <summary>Setting it to a new value fires onValueChanged, as in the engine.</summary>
		public bool isOn { get { return on; } set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
		internal void SetQuiet(bool value) { on = value; }
		internal override void Click() { if (interactable) isOn = !isOn; }
	}

	/// <summary>Dragging along it sets value from 0 (left or bottom) to 1.</summary>
	public class Scrollbar : Selectable
	{
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		float current;
		public float value { get { return current; } set { value = Mathf.Clamp01(value); if (current == value) return; current = value; onValueChanged.Invoke(value); } }
		internal void DragTo(Vector3 world)
		{
			RectTransform r = (RectTransform)transform;
			Vector3 local = r.InverseTransformPoint(world);
			bool horizontal = r.sizeDelta.x >= r.sizeDelta.y;
			value = horizontal ? local.x / Math.Max(1f, r.sizeDelta.x) + 0.5f : local.y / Math.Max(1f, r.sizeDelta.y) + 0.5f;
		}
	}

	public class Shadow : Behaviour { }
	public class Outline : Shadow { }

	/// <summary>Lays its active children out top-down from the top of its rect, each by its own height, as the engine's layout pass does.</summary>
	public class VerticalLayoutGroup : Behaviour
	{
		public float spacing;
		void LateUpdate()
		{
			RectTransform r = (RectTransform)transform;
			float y = r.sizeDelta.y * (1f - r.pivot.y);
			foreach (Transform child in transform)
			{
				if (!child.gameObject.activeSelf) continue;
				float h = ((RectTransform)child).sizeDelta.y;
				child.localPosition = new Vector3(0, y - h / 2f, child.localPosition.z);
				y -= h + spacing;
			}
		}
	}

	public class CanvasScaler : Behaviour
	{
		public float referencePixelsPerUnit = 100f;
	}
}

namespace UnityEngine.EventSystems
{
	using UnityEngine.Events;
	using UnityEngine.UI;

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag }

	public class BaseEventData { }
	public class PointerEventData : BaseEventData { public Vector2 position; }

	public class EventTrigger : MonoBehaviour
	{
		public class TriggerEvent : UnityEvent<BaseEventData> { }
		public class Entry { public EventTriggerType eventID; public TriggerEvent callback = new TriggerEvent(); }
		public List<Entry> triggers = new List<Entry>();
		internal bool Handles(EventTriggerType type) { return enabled && triggers.Any(t => t.eventID == type); }
		internal void Fire(EventTriggerType type, BaseEventData data) { foreach (Entry e in triggers.Where(t => t.eventID == type).ToArray()) e.callback.Invoke(data); }
	}

	/// <summary>Turns the first touch of each frame into pointer events on the UI objects under it.</summary>
	public static class EventSystem
	{
		static GameObject hovered, pressed;

		/// <summary>The topmost active UI object with a raycast-target graphic whose rect holds the world point.</summary>
		static GameObject Raycast(Vector3 world)
		{
			GameObject best = null;
			int bestOrder = int.MinValue, index = 0;
			foreach (GameObject g in Engine.SceneObjects())
			{
				index++;
				if (!g.activeInHierarchy) continue;
				Graphic gr = g.GetComponent<Graphic>();
				RectTransform r = (RectTransform)g.transform;
				if (gr == null || !gr.enabled || !gr.raycastTarget || r.sizeDelta.x <= 0 || r.sizeDelta.y <= 0) continue;
				// A rect scaled to nothing (here or above) covers no point of the screen.
				if (r.lossyScale.x == 0 || r.lossyScale.y == 0) continue;
				Vector3 p = r.InverseTransformPoint(world);
				if (Math.Abs(p.x) > r.sizeDelta.x / 2 || Math.Abs(p.y) > r.sizeDelta.y / 2) continue;
				Canvas c = NearestCanvas(g);
				// The canvas sorting order counts most, then the object's place in
				// Engine.SceneObjects, and with the >= below a later object wins a tie. Unity
				// ranks hits by sorting layer and order, then by the graphic's depth in the canvas
				// drawing order.
				int order = (c == null ? 0 : c.sortingOrder) * 100000 + index;
				if (order >= bestOrder) { bestOrder = order; best = g; }
			}
			return best;
		}
		static Canvas NearestCanvas(GameObject g)
		{
			for (Transform t = g.transform; t != null; t = t.parent)
			{
				Canvas c = t.GetComponent<Canvas>();
				if (c != null && c.enabled) return c;
			}
			return null;
		}

		static bool Handles(GameObject g, EventTriggerType type)
		{
			EventTrigger et = g.GetComponent<EventTrigger>();
			if (et != null && et.Handles(type)) return true;
			if (type == EventTriggerType.PointerClick) return g.GetComponent<Selectable>() != null && g.GetComponent<Selectable>().enabled;
			if (type == EventTriggerType.Drag || type == EventTriggerType.PointerDown) return g.GetComponent<Scrollbar>() != null;
			return false;
		}
		static GameObject Handler(GameObject g, EventTriggerType type)
		{
			for (Transform t = g == null ? null : g.transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy && Handles(t.gameObject, type)) return t.gameObject;
			return null;
		}
		static void Execute(GameObject g, EventTriggerType type, Vector3 world)
		{
			GameObject h = Handler(g, type);
			if (h == null) return;
			EventTrigger et = h.GetComponent<EventTrigger>();
			if (et != null && et.Handles(type)) et.Fire(type, new PointerEventData { position = Camera.main.WorldToScreenPoint(world) });
			else if (type == EventTriggerType.PointerClick) h.GetComponent<Selectable>().Click();
			else if (h.GetComponent<Scrollbar>() != null) h.GetComponent<Scrollbar>().DragTo(world);
		}

		internal static void Process()
		{
			if (Input.touchCount == 0 || Camera.main == null) return;
			Touch t = Input.touches[0];
			Vector3 world = Camera.main.ScreenToWorldPoint(t.position);
			GameObject over = Raycast(world);
			if (over != hovered && t.phase != TouchPhase.Ended)
			{
				if (hovered != null) Execute(hovered, EventTriggerType.PointerExit, world);
				hovered = over;
				if (over != null) Execute(over, EventTriggerType.PointerEnter, world);
			}
			if (t.phase == TouchPhase.Began)
			{
				pressed = over;
				if (over != null) Execute(over, EventTriggerType.PointerDown, world);
			}
			else if (t.phase == TouchPhase.Moved && pressed != null)
			{
				// Any move after a press counts as a drag here. Unity's event system waits for a
				// drag threshold and sends a begin-drag event first.
				Execute(pressed, EventTriggerType.Drag, world);
			}
			else if (t.phase == TouchPhase.Ended)
			{
				if (pressed != null)
				{
					Execute(pressed, EventTriggerType.PointerUp, world);
					if (Handler(over, EventTriggerType.PointerClick) == Handler(pressed, EventTriggerType.PointerClick)) Execute(pressed, EventTriggerType.PointerClick, world);
				}
				if (hovered != null) Execute(hovered, EventTriggerType.PointerExit, world);
				hovered = pressed = null;
			}
		}
	}
}
