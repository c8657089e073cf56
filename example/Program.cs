// The program's start, doing the host's part: it loads the splash, then reads taps from standard
// input, one a line: "Object method [argument]" is sent to the active object of that name, as a
// button would; "wait S" runs S seconds of frames. Every line also runs one frame. While the
// splash shows, a tap for an object it doesn't hold, or the end of input, first runs frames until
// the main scene has started.
using System;
using System.Globalization;
using UnityEngine;

Scenes.Register();
Application.LoadLevel(0);

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 2 && words[0] == "wait")
    {
        int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / Time.deltaTime);
        for (int i = 0; i < frames; i++)
        {
            PlayerLoop.RunFrame();
        }
    }
    else if (words.Length >= 2)
    {
        if (Application.loadedLevel == 0 && GameObject.Find(words[0]) == null)
        {
            StartMainScene();
        }
        GameObject target = GameObject.Find(words[0]);
        if (target == null)
        {
            Console.WriteLine("no active object named " + words[0]);
        }
        else
        {
            target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
        }
    }
    PlayerLoop.RunFrame();
}
if (Application.loadedLevel == 0)
{
    StartMainScene();
}

static void StartMainScene()
{
    while (Application.loadedLevel != 1)
    {
        PlayerLoop.RunFrame();
    }
    // The main scene's Start, then the frame that startApplication waits for before it is ready.
    PlayerLoop.RunFrame();
    PlayerLoop.RunFrame();
}
