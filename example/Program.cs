// The host's part: opens 0Main, then runs one typed command a line; each but show and wait runs a frame of 1/30 s.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

Engine.Start (Scenes.All);
for (string line; !Engine.quit && (line = Console.ReadLine ()) != null && line.Trim () != "quit";)
	Commands.Run (line.Trim ());

public static class Commands {
	/// <summary>click NAME, key Escape, axis NAME VALUE, enter NAME, exit NAME, wait SECONDS, show.</summary>
	public static void Run (string line) {
		string verb = line.Split (' ') [0], rest = line.Substring (verb.Length).Trim ();
		Action act = null;
		switch (verb) {
		case "click":
			act = () => {
				var button = GameObject.Find (rest)?.GetComponent<Button> ();
				if (button != null && button.interactable) button.onClick.Invoke ();
			};
			break;
		case "key":
			Engine.Press (Enum.Parse<KeyCode> (rest));
			break;
		case "axis":
			int cut = rest.LastIndexOf (' ');
			Engine.axes [rest.Substring (0, cut)] = float.Parse (rest.Substring (cut + 1), CultureInfo.InvariantCulture);
			break;
		case "enter":
			act = () => GameObject.Find (rest)?.GetComponent<IPointerEnterHandler> ()?.OnPointerEnter (new PointerEventData ());
			break;
		case "exit":
			act = () => GameObject.Find (rest)?.GetComponent<IPointerExitHandler> ()?.OnPointerExit (new PointerEventData ());
			break;
		case "wait":
			Engine.Run (float.Parse (rest, CultureInfo.InvariantCulture));
			return;
		case "show":
			Show ();
			return;
		default:
			if (line != "") Engine.Output ("unknown command: " + line);
			return;
		}
		Engine.Step (act);
	}

	/// <summary>What the screen would show.</summary>
	static void Show () {
		foreach (var o in Engine.Live<Text> ())
			Engine.Output ("text " + o.name + ": " + o.text);
		foreach (var o in Engine.Live<Slider> ())
			Engine.Output ("slider " + o.name + ": " + o.value.ToString ("F2", CultureInfo.InvariantCulture));
		foreach (var (tag, label) in new[] { ("Player", "player"), ("Collect", "coin"), ("Enemy", "person") })
			foreach (var o in GameObject.FindGameObjectsWithTag (tag))
				Engine.Output (label + ": " + o.transform.position);
	}
}
