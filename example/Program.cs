// The host's part: registers the scenes, loads "Title", then runs one command a line from standard
// input and prints the screen after each, until input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

Scenes.Register();
SceneManager.LoadScene("Title");
Host.Frame();
Console.Write(Host.Screen());
string line;
while (!Application.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    float[] n = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
    bool numbers(int count) => n.Length == count && !n.Any(float.IsNaN);
    string text = line.Trim().Substring(words[0].Length).Trim();
    switch (words[0])
    {
        case "tap" when numbers(2): Player.Tap(n[0], n[1]); break;
        case "click" when numbers(2): Player.Click(n[0], n[1]); break;
        case "drag" when numbers(4): Player.Drag(n[0], n[1], n[2], n[3]); break;
        case "key" when n.Length == 0: Player.Key(KeyCode.Space); break;
        case "key" when Enum.TryParse(text, true, out KeyCode key): Player.Key(key); break;
        case "wait" when numbers(1) && n[0] >= 0: Host.Run(n[0]); break;
        case "call" when n.Length == 0 && Scenes.transistor:
            // The call routing's part: the call dot passes through the transistor.
            Scenes.transistor.TreatCall(Scenes.callDot);
            Host.Frame();
            break;
        case "say" when text.Length > 0 && Scenes.dialogue:
            // The dialogue code's part: the line is typed in the level's text box.
            Scenes.dialogue.ConfigureTextBox(true, 0.05f, SoundClipManager.GetSoundClip("Voice"));
            Scenes.dialogue.StartCoroutine(Scenes.dialogue.WriteText(text));
            Host.Run(0.5f);
            break;
        default:
            Console.WriteLine("skipped: '" + line + "' (commands: tap X Y, click X Y, drag X1 Y1 X2 Y2, key [NAME], wait S, call, say TEXT; call and say in the level)");
            continue;
    }
    Console.Write(Host.Screen());
}
