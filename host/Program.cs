// The engine host's part: starts the loading scene and plays frames of 1/60 s from a file of
// player input, one step a line, printing what the screen shows once a second of game time.
//   2.5 Y RB Horizontal=-0.4   holds those buttons and axes for 2.5 s
//   click NAME                 clicks an active UI object (NGUI's OnClick)
//   press NAME 1.0             holds a UI button pressed for 1 s
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	static bool show;
	static float nextShow = 0.5f;

	public static void Main (string[] args)
	{
		Scenes.Register();
		show = true;
		Application.LoadLevel(0);
		foreach (string line in File.ReadAllLines(args[0]))
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
				continue;
			if (words[0] == "click")
				GameObject.Find(words[1]).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			else if (words[0] == "press")
			{
				UIButton button = GameObject.Find(words[1]).GetComponent<UIButton>();
				button.state = UIButtonColor.State.Pressed;
				Play(Number(words[2]));
				button.state = UIButtonColor.State.Normal;
			}
			else
			{
				foreach (string word in words.Skip(1))
				{
					string[] axis = word.Split('=');
					if (axis.Length == 2)
						Input.axes[axis[0]] = Number(axis[1]);
					else
						Input.buttons.Add(word);
				}
				Play(Number(words[0]));
				Input.buttons.Clear();
				Input.axes.Clear();
			}
		}
	}

	static float Number (string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// Runs the game for the given seconds of game time.
	public static void Play (float seconds)
	{
		for (int i = Mathf.RoundToInt(seconds * 60f); i > 0; i--)
		{
			Engine.Frame(1f / 60f);
			if (show && Time.time >= nextShow)
			{
				nextShow += 1f;
				Show();
			}
		}
	}

	static Component[] All (Type t)
	{
		return UnityEngine.Object.FindObjectsOfType(t).Cast<Component>().ToArray();
	}

	static void Show ()
	{
		List<string> screen = new List<string>();
		List<UILabel> numbers = new List<UILabel>();
		foreach (LevelButton b in All(typeof(LevelButton)))
		{
			numbers.Add(b.uiNumber);
			string stars = (b.star1.activeSelf ? "*" : "-") + (b.star2.activeSelf ? "*" : "-") + (b.star3.activeSelf ? "*" : "-");
			screen.Add("Level " + b.uiNumber.text + (b.GetComponent<UIButton>().enabled ? " [" + stars + "]" : " locked"));
		}
		foreach (UILabel l in All(typeof(UILabel)))
			if (l.enabled && l.text != "" && !numbers.Contains(l))
				screen.Add(l.text.Replace('\n', ' ').Trim() + (l.color.Equals(Color.red) ? " (red)" : ""));
		foreach (TargetLock t in All(typeof(TargetLock)))
			if (t != TargetLock.main && !t.GetComponent<UILabel>().enabled)
				screen.Add("marker at " + t.transform.position);
		Console.WriteLine("[" + Time.time.ToString("F1", CultureInfo.InvariantCulture) + " s] " + string.Join(" | ", screen));
		foreach (AudioSource a in All(typeof(AudioSource)))
		{
			foreach (AudioClip c in a.played)
				Console.WriteLine("  sound: " + c.name);
			a.played.Clear();
		}
	}
}
