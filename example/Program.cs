using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. Loads TitleScreen, then reads commands from standard input,
/// one a line, and after each prints one line of what a player sees.
/// </summary>
public static class Program {

	public static void Main() {
		Boot("TitleScreen");
		Console.WriteLine(Status());
		string line;
		while((line = Console.ReadLine()) != null) {
			if(line.Trim().Length > 0) Console.WriteLine(Command(line));
		}
	}

	public static void Boot(string level) {
		Scenes.Register();
		Engine.Boot(level);
	}

	/// <summary>
	/// press BUTTON | wait SECONDS | chair green | chair pink | chair X Y | tilt DEGREES
	/// </summary>
	public static string Command(string line) {
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch(words[0] + "/" + words.Length) {
			case "press/2": Engine.Press(words[1]); break;
			case "wait/2": Engine.Run(Number(words[1])); break;
			case "chair/2": SetChairInGoal(words[1] == "green" ? "bluegoalarea" : "redgoalarea"); break;
			case "chair/3": SetChair(new Vector3(Number(words[1]), Number(words[2]), 0)); break;
			case "tilt/2": GameObject.Find("titleship").transform.rotation = Quaternion.Euler(0, 0, Number(words[1])); break;
			default: return "unknown command: " + line;
		}
		return Status();
	}

	static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	/// <summary>Sets a chair down at rest on the deck in the middle of that goal, as a player would.</summary>
	static void SetChairInGoal(string goalName) {
		Transform goal = GameObject.Find("ship").transform.FindChild(goalName);
		SetChair(goal.position + goal.rotation * new Vector3(0, 0.5f, 0));
	}

	/// <summary>The nearest chair that is neither locked nor held is set down at rest at the point.</summary>
	static void SetChair(Vector3 point) {
		Chair chair = GameObject.FindGameObjectsWithTag("Chair").Select(g => g.GetComponent<Chair>())
			.Where(c => c != null && !c.attachedToFloor && c.owner == null)
			.OrderBy(c => Vector3.Distance(c.transform.position, point)).FirstOrDefault();
		if(chair == null) return;
		chair.transform.position = point;
		chair.rigidbody.velocity = Vector3.zero;
		chair.rigidbody.angularVelocity = Vector3.zero;
	}

	static string Status() {
		string scene = Engine.Levels[Application.loadedLevel].name;
		switch(scene) {
			case "PlayScene1":
				GameManager manager = GameManager.instance;
				GameObject uiText = GameObject.Find("UIText");
				tk2dTextMesh[] shown = uiText == null ? null : uiText.GetComponentsInChildren<tk2dTextMesh>();
				string texts = shown == null ? "" : string.Format(" texts=\"{0}\"/\"{1}\"", shown[0].text, shown[2].text);
				float angle = GameObject.Find("ship").transform.rotation.eulerAngles.z;
				return string.Format(CultureInfo.InvariantCulture, "{0} state={1} green={2} pink={3} chairs={4} ship={5:0.0}{6}",
					scene, manager == null ? "LOADING" : manager.currentState.ToString(), GameManager.numBlueChairs, GameManager.numRedChairs,
					GameObject.FindGameObjectsWithTag("Chair").Length, angle > 180 ? angle - 360 : angle, texts);
			case "TitleScreen":
				return string.Format(CultureInfo.InvariantCulture, "{0} title={1:0.00} runner={2:0.00} lights={3}", scene,
					GameObject.Find("title").transform.position.y, GameObject.Find("runner").transform.position.x,
					Scenes.Lights.Count(l => l.activeInHierarchy));
			default:
				return string.Format(CultureInfo.InvariantCulture, "{0} credits={1:0.00}", scene, GameObject.Find("credits").transform.position.y);
		}
	}
}
