// Plays the game's scenes from a typed input script on standard input, one action a line: SECONDS ACTION.
// Actions: key K, hold K, release K, axis NAME V, click NAME, type NAME TEXT, show, where NAME. # starts a comment.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Invariant culture makes float.Parse read 2.5 and makes the times print with a dot, whatever the
// machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
// Each scene load is printed with the clock at that moment, including the first one from Load(0).
Host.loaded = (index, name) => Console.WriteLine($"[{Host.time:0.00}] scene {index}: {name}");
Host.Load(0);

string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    // Text after a # is dropped, and a line left with fewer than two words (blank or comment only)
    // is skipped.
    string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length < 2)
        continue;
    // The first word is an absolute time, and frames run until the clock reaches it. From 1.00, a
    // line at 2.5 runs about 75 frames of 0.02 s, and a time already passed runs none.
    Host.Run(float.Parse(words[0]) - Host.time);
    // The game can quit during those frames.
    if (Host.quit)
        break;
    string target = words.Length > 2 ? words[2] : "";
    switch (words[1])
    {
        // The key is held and pressed for exactly one frame and then released, so GetKeyDown sees
        // it once.
        case "key":
            Host.SetKey(target, true);
            Host.Frame();
            Host.SetKey(target, false);
            break;
        case "hold":
        case "release":
            Host.SetKey(target, words[1] == "hold");
            break;
        case "axis":
            // The value stays until another axis line changes it.
            Host.SetAxis(target, float.Parse(words[3]));
            break;
        case "click":
            if (!Host.Click(target))
                Console.WriteLine($"[{Host.time:0.00}] nothing to click: {target}");
            break;
        case "type":
            // Every InputField with that name gets the remaining words, joined by single spaces.
            foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>().Where(f => f.name == target))
                field.text = string.Join(" ", words.Skip(3));
            break;
        case "show":
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                Console.WriteLine($"[{Host.time:0.00}]   {text.name}: {text.text}");
            foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
                Console.WriteLine($"[{Host.time:0.00}]   {slider.name}: {slider.value:0.00}");
            break;
        case "where":
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == target))
                Console.WriteLine($"[{Host.time:0.00}]   {target} at ({t.position.x:0.00}, {t.position.y:0.00}) heading {t.eulerAngles.z:0}");
            break;
        default:
            Console.WriteLine("unknown action: " + line);
            break;
    }
}
if (Host.quit)
    Console.WriteLine($"[{Host.time:0.00}] the game quit");
