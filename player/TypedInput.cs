// The user's input to the player: lines typed on standard input, read on their own thread and taken at most one a frame
// (`wait` holds the lines after it back in game time, `key` until its frames are done). A touch goes to the objects as
// Unity's event system delivers it; a key is held on the engine stand-in's Input; a text goes into an InputField as its
// keyboard would. Nothing else of the game is called.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class TypedInput
{
	const string Usage = "commands: tap PATH [FRAMES] | key NAME [FRAMES] | type PATH TEXT | wait SECONDS | show";

	static readonly ConcurrentQueue<string> s_Lines = new ConcurrentQueue<string>();
	static float s_WaitUntil;
	static KeyCode s_Key;
	static int s_KeyFrames;
	static GameObject s_Hit, s_Pressed;
	static PointerEventData s_Touch;

	public static void Start()
	{
		new Thread(() => { string line; while ((line = Console.ReadLine()) != null) s_Lines.Enqueue(line); }) { IsBackground = true }.Start();
	}

	/// <summary>Called before each frame: lets a held key or touch go when its frames are done (the next line waits a frame
	/// more), else takes the next line if it is due.</summary>
	public static void Step()
	{
		if (s_KeyFrames > 0 && --s_KeyFrames > 0) return;
		if (s_Key != KeyCode.None) { EngineHost.ReleaseKey(s_Key); s_Key = KeyCode.None; return; }
		if (s_Hit != null) { Lift(); return; }
		if (Time.unscaledTime < s_WaitUntil || !s_Lines.TryDequeue(out string line)) return;
		string[] w = line.Trim().Split(' ', 3);
		int frames = 1;
		if (w[0] == "") return;
		if (w[0] == "tap" && (w.Length == 2 || int.TryParse(w[2], out frames) && frames > 0)) Tap(w[1], frames);
		else if (w[0] == "type" && w.Length >= 2) TypeIn(w[1], w.Length > 2 ? w[2] : "");
		else if (w[0] == "wait" && w.Length == 2 && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) s_WaitUntil = Time.unscaledTime + seconds;
		else if (w[0] == "show" && w.Length == 1) Show(null, "");
		else if (w[0] == "key" && w.Length >= 2 && Enum.TryParse(w[1], true, out KeyCode key) && Enum.IsDefined(key) && (w.Length == 2 || int.TryParse(w[2], out frames) && frames > 0))
		{
			EngineHost.PressKey(key);
			s_Key = key;
			s_KeyFrames = frames;
		}
		else Console.WriteLine(Usage);
	}

	// A touch on the object: pointer down to the first object up the hierarchy that handles it, and (after the frames held, a
	// long press, if given) up to that object, and a click to it if it is also the object that handles the click (as Unity's
	// input module does).
	static void Tap(string path, int frames)
	{
		GameObject hit = Find(path, null);
		if (hit == null) { Console.WriteLine("nothing active at " + path); return; }
		s_Hit = hit;
		s_Touch = new PointerEventData(EventSystem.current) { position = hit.transform.position, pressPosition = hit.transform.position };
		s_Pressed = ExecuteEvents.ExecuteHierarchy(hit, s_Touch, ExecuteEvents.pointerDownHandler) ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(hit);
		if (frames > 1) s_KeyFrames = frames;
		else Lift();
	}

	static void Lift()
	{
		ExecuteEvents.Execute(s_Pressed, s_Touch, ExecuteEvents.pointerUpHandler);
		s_Touch.clickCount = 1;
		if (s_Pressed != null && s_Pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(s_Hit)) ExecuteEvents.Execute(s_Pressed, s_Touch, ExecuteEvents.pointerClickHandler);
		s_Hit = null;
	}

	static void TypeIn(string path, string text)
	{
		GameObject go = Find(path, typeof(InputField));
		if (go == null) Console.WriteLine("no active input field at " + path);
		else if (!EngineHost.TypeText(go.GetComponent<InputField>(), text)) Console.WriteLine(path + " takes no input");
	}

	// The first active object, in hierarchy order, whose path of names is or ends with the given one (and has the component).
	static GameObject Find(string path, Type component)
	{
		foreach (GameObject root in EngineHost.RootObjects())
		{
			GameObject found = Find(root.transform, root.name, path, component);
			if (found != null) return found;
		}
		return null;
	}

	static GameObject Find(Transform t, string full, string path, Type component)
	{
		if (!Shown(t.gameObject)) return null;
		if ((full == path || full.EndsWith("/" + path)) && (component == null || t.GetComponent(component) != null)) return t.gameObject;
		foreach (Transform child in t)
		{
			GameObject found = Find(child, full + "/" + child.name, path, component);
			if (found != null) return found;
		}
		return null;
	}

	// An active object is on the screen unless its animator stands in a state that hides it (a closed window's, tagged "Hidden"
	// in the plain controllers of Assets/Resources/Animators).
	static bool Shown(GameObject go)
	{
		var animator = go.GetComponent<Animator>();
		return go.activeInHierarchy && !(animator != null && animator.isActiveAndEnabled && animator.runtimeAnimatorController != null
			&& animator.GetCurrentAnimatorStateInfo(0).IsTag("Hidden"));
	}

	// Prints each active object that shows a text, with its text, or a slider, with its value, and each that takes a touch, in
	// hierarchy order.
	static void Show(Transform t, string full)
	{
		if (t == null) { foreach (GameObject root in EngineHost.RootObjects()) Show(root.transform, root.name); return; }
		if (!Shown(t.gameObject)) return;
		var text = t.GetComponent<Text>();
		var field = t.GetComponent<InputField>();
		if (field != null && field.isActiveAndEnabled) Console.WriteLine("text  " + full + ": " + field.text);
		else if (text != null && text.isActiveAndEnabled) Console.WriteLine("text  " + full + ": " + text.text);
		var slider = t.GetComponent<Slider>();
		if (slider != null && slider.isActiveAndEnabled) Console.WriteLine("value " + full + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
		foreach (Component c in t.GetComponents<Component>())
			if ((c is IPointerClickHandler || c is IPointerDownHandler || c is IPointerUpHandler) && (!(c is Behaviour b) || b.isActiveAndEnabled))
			{
				Console.WriteLine("touch " + full);
				break;
			}
		foreach (Transform child in t) Show(child, full + "/" + child.name);
	}
}
