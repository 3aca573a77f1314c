/*
 * Runs one typed command, already split into words: the first word picks an action, and the later
 * words give screen points, numbers or an object name. Rest joins the trailing words back together
 * so that names containing spaces survive the split. Point reads two neighbouring words as x and
 * y. Find throws when no active object has the given name. These exceptions, and the
 * IndexOutOfRangeException from a missing word, reach the try in Program.Run, which prints them.
 */
using System;
using UnityEngine;

/// <summary>
/// The typed commands of the start: each drives the engine stand-in, the touch and UI libraries
/// or a device stand-in as the user would.
/// </summary>
public static class Commands
{
	public static void Run(string[] pWords)
	{
		// Program.Run skips blank lines, so the split always yields at least one word here.
		switch (pWords[0])
		{
		case "wait":
			EngineHost.RunSeconds(Program.Number(pWords[1]));
			break;
		case "list":
			// Prints one line per enabled collider on an active object, so an object with two such
			// colliders is listed twice.
			foreach (Collider collider in UnityEngine.Object.FindObjectsOfType(typeof(Collider)))
			{
				if (collider.enabled && collider.gameObject.activeInHierarchy)
				{
					Console.WriteLine(Describe(collider.gameObject));
				}
			}
			break;
		case "show":
			Show(Find(Rest(pWords, 1)));
			break;
		case "click":
			UICamera.SimulateClick(Find(Rest(pWords, 1)));
			break;
		case "tap":
			// Words 1 and 2 are the screen x and y. Drag and drag2 read their end point from words
			// 3 and 4, e.g. "drag 10 20 110 20".
			FingerGestures.SimulateTap(Point(pWords, 1));
			break;
		case "longpress":
			FingerGestures.SimulateLongPress(Point(pWords, 1));
			break;
		case "drag":
			FingerGestures.SimulateDrag(Point(pWords, 1), Point(pWords, 3));
			break;
		case "drag2":
			FingerGestures.SimulateTwoFingerDrag(Point(pWords, 1), Point(pWords, 3));
			break;
		case "pinch":
			// Word 3 is the change in the fingers' distance in pixels, e.g. "pinch 512 384 -40".
			FingerGestures.SimulatePinch(Point(pWords, 1), Program.Number(pWords[3]));
			break;
		case "swipe":
			// Word 3 is the direction and word 4 the velocity, e.g. "swipe 500 400 left 2000".
			FingerGestures.SimulateSwipe(Point(pWords, 1), pWords[3], Program.Number(pWords[4]));
			break;
		case "back":
			// Back runs one frame after pressing Escape, while pause and resume run no frame of
			// their own.
			EngineHost.PressKey(KeyCode.Escape);
			EngineHost.RunFrame();
			break;
		case "pause":
			EngineHost.SetApplicationPause(true);
			break;
		case "resume":
			EngineHost.SetApplicationPause(false);
			break;
		case "alert":
			EtceteraAndroid.AnswerAlert(Rest(pWords, 1));
			break;
		case "pick":
			EtceteraAndroid.AnswerAlbum(Rest(pWords, 1));
			break;
		case "share":
			// Word 1 is passed alone, and everything from word 2 on is joined into the second
			// argument.
			CocoCommonAndroid.AnswerShare(pWords[1], Rest(pWords, 2));
			break;
		default:
			// An unknown command only prints a message and throws nothing.
			Console.WriteLine("unknown command: " + pWords[0]);
			break;
		}
	}

	static string Rest(string[] pWords, int pFrom)
	{
		// Joins the words from pFrom to the end with single spaces, e.g.
		// ["click","Start","Button"] from 1 gives "Start Button". When pFrom equals the length,
		// the result is empty.
		return string.Join(" ", pWords, pFrom, pWords.Length - pFrom);
	}

	static Vector2 Point(string[] pWords, int pFrom)
	{
		// Program.Number parses with the invariant culture, so "1.5" always uses a dot.
		return new Vector2(Program.Number(pWords[pFrom]), Program.Number(pWords[pFrom + 1]));
	}

	static GameObject Find(string pName)
	{
		// GameObject.Find returns only active objects, so an inactive one ends up in the
		// exception.
		GameObject go = GameObject.Find(pName);
		if (go == null)
		{
			throw new ArgumentException("no active object named " + pName);
		}
		return go;
	}

	static string Describe(GameObject pObject)
	{
		string text = pObject.name;
		// Adds the button id in brackets and the first label's text in quotes after the name.
		UIDressHudButtonItem button = pObject.GetComponent<UIDressHudButtonItem>();
		if (button != null)
		{
			text += " [" + button.buttonId + "]";
		}
		// GetComponentInChildren also checks the object itself and skips inactive children.
		UILabel label = pObject.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			text += " \"" + label.text + "\"";
		}
		return text;
	}

	static void Show(GameObject pObject)
	{
		Transform trans = pObject.transform;
		// Prints the world position, the Euler angles and the local scale.
		Console.WriteLine(pObject.name + ": active " + pObject.activeInHierarchy + ", position " + trans.position
			+ ", rotation " + trans.eulerAngles + ", scale " + trans.localScale);
		foreach (UISprite sprite in pObject.GetComponentsInChildren<UISprite>())
		{
			Console.WriteLine("  sprite " + sprite.spriteName);
		}
		UILabel label = pObject.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			Console.WriteLine("  label \"" + label.text + "\"");
		}
		UITexture texture = pObject.GetComponentInChildren<UITexture>();
		if (texture != null)
		{
			Console.WriteLine("  texture " + (texture.mainTexture != null ? texture.mainTexture.name + " " + texture.mainTexture.width + "x" + texture.mainTexture.height : "none"));
		}
		UIWidget widget = pObject.GetComponentInChildren<UIWidget>();
		if (widget != null)
		{
			Console.WriteLine("  alpha " + widget.finalAlpha);
		}
		foreach (ParticleSystem particles in pObject.GetComponentsInChildren<ParticleSystem>())
		{
			// The rate is shown with one decimal in the invariant culture, e.g. 12.36 prints as
			// "12.4".
			Console.WriteLine("  particles " + particles.name + (particles.isPlaying ? " playing" : " stopped") + ", emission rate " + particles.emissionRate.ToString("0.0", System.Globalization.CultureInfo.InvariantCulture));
		}
		foreach (UIPanel panel in pObject.GetComponentsInChildren<UIPanel>())
		{
			Console.WriteLine("  panel " + panel.name + " clip range " + panel.clipRange);
		}
		foreach (AudioSource source in pObject.GetComponentsInChildren<AudioSource>())
		{
			Console.WriteLine("  audio " + source.name + " clip " + (source.clip != null ? source.clip.name : "none") + (source.isPlaying ? " playing" : " stopped"));
		}
		foreach (UIButtonSound sound in pObject.GetComponentsInChildren<UIButtonSound>())
		{
			Console.WriteLine("  button sound " + sound.name + (sound.enabled ? " on" : " off"));
		}
		Animation animation = pObject.GetComponent<Animation>();
		if (animation != null)
		{
			// Only enabled states are printed.
			foreach (AnimationState state in animation)
			{
				if (state.enabled)
				{
					Console.WriteLine("  animation " + state.name);
				}
			}
		}
	}
}
