/*
 * Drives the scenes from standard input through Engine. Prefs are read from a JSON file before the
 * first scene loads and written back on quit or at the end of input, each time after
 * OnApplicationQuit is broadcast, so values that scripts save then are kept. Every command acts on
 * the live scene, and an exception from one is printed so the loop goes on.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The host: loads the menu scene, then reads one command a line until quit or the end of input.
const string prefsFile = "playerprefs.json";
Scenes.Register();
Engine.LoadPrefs(prefsFile);
Engine.LoadScene(Scenes.Menu);
// Run(0) still makes one frame, so the menu scripts' Start runs before the first command is read.
Engine.Run(0);
string line;
while ((line = Console.ReadLine()) != null)
{
    // A count of 4 leaves the rest of the line in the last word, so "send Hud Say hi there" gives
    // the argument "hi there".
    string[] word = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0) continue;
    try
    {
        switch (word[0])
        {
            case "send" when word.Length >= 3:
                GameObject target = GameObject.Find(word[1]);
                if (target == null) { Console.WriteLine("no active object " + word[1]); break; }
                target.SendMessage(word[2], word.Length > 3 ? word[3] : null);
                // No frame runs after a send, so this applies at once any Destroy or scene load
                // that the message asked for.
                Engine.EndFrame();
                break;
            case "wait" when word.Length == 2:
                // With the invariant culture, "0.5" is half a second whatever the system locale.
                Engine.Run(float.Parse(word[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "gui" when word.Length == 3:
                Engine.Click(float.Parse(word[1]), float.Parse(word[2]));
                // 2 * FrameSeconds is 0.1 s, which Run turns into exactly two frames; the queued
                // click is read in the first frame's OnGUI.
                Engine.Run(2 * Engine.FrameSeconds);
                break;
            case "show":
                foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
                    Console.WriteLine((text.transform.parent == null ? "" : text.transform.parent.name + "/") + text.name + ": " + text.text);
                foreach (string label in Engine.Labels) Console.WriteLine("gui: " + label);
                break;
            case "quit":
                Engine.Quit();
                Engine.SavePrefs(prefsFile);
                return;
            default:
                Console.WriteLine("commands: send OBJECT METHOD [ARG] | wait SECONDS | gui X Y | show | quit");
                break;
        }
    }
    catch (Exception e)
    {
        // Engine.Call rethrows a script's own exception rather than the reflection wrapper, so its
        // real type shows here.
        Console.WriteLine(e.GetType().Name + ": " + e.Message);
    }
}
Engine.Quit();
Engine.SavePrefs(prefsFile);
