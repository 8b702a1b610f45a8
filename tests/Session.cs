using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

// The scripts keep static state, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the example's scenes as its start command does and reads what it prints.</summary>
public abstract class Session {
	readonly StringWriter _output = new StringWriter();

	protected Session() { Console.SetOut(_output); }

	protected string Printed { get { return _output.ToString(); } }

	protected int Count(string line) { return Regex.Matches(Printed, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count; }

	protected static string Do(string command) { return Program.Command(command); }

	/// <summary>PlayScene1 just after its countdown, with its two chairs.</summary>
	protected static void Play() {
		Program.Boot("PlayScene1");
		Engine.Run(3.02f);
	}

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static Chair[] Chairs(string tag = "Chair") {
		return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<Chair>()).ToArray();
	}

	protected static Transform Lock(string goal, int slot) {
		return Find("ship").transform.FindChild(goal).FindChild("lock" + slot);
	}

	protected static Color Outline(Chair chair) {
		return chair.transform.FindChild("chairmesh").FindChild("polySurface567").renderer.material.color;
	}

	/// <summary>Sets a free chair down in the goal, waiting for one to come if none is free.</summary>
	protected static void Score(string team, int chairs) {
		for(int i = 0; i < chairs; i++) {
			while(!Chairs().Any(c => c.owner == null && c.transform.position.y > 0)) Engine.Step();
			Do("chair " + team);
			Engine.Run(2);
		}
	}

	protected static void Near(float expected, float actual, float tolerance = 0.01f) {
		Xunit.Assert.InRange(actual, expected - tolerance, expected + tolerance);
	}
}
