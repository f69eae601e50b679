/*
 * Drives the game from standard input, doing the host's work. Main registers the scene builders,
 * requests Main and steps one frame, at whose end the scene is built. After that, Hold checks each
 * typed line and applies it to Input, the line is stepped for its frame count, and Print reports
 * the result. What Hold sets stays held for every frame of the line. Print and Pixel find objects
 * by the names Scenes gives them.
 */
using System;
using UnityEngine;

/// <summary>
/// The host's part, which the engine does in a real build: starts the Main scene, feeds the
/// keyboard and mouse from typed lines, steps frames and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("Main");
        // LoadLevel only records the name, so this frame runs over an empty scene and builds Main
        // at its end; Print's lookups therefore succeed from the first line.
        Engine.Step();
        Console.WriteLine("Type N [word ...]: N frames of 0.02 s holding a key (A, D, W, S, LeftArrow, Space, ...),");
        Console.WriteLine("the left mouse button (click) and with the mouse at a screen pixel (mouse X Y, 1280 by 720).");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || !Hold(words))
            {
                continue;
            }
            // Hold has already checked that the first word is a whole number of at least 0, so
            // this parse succeeds; 0 steps nothing and just prints.
            for (int i = int.Parse(words[0]); i > 0; i--)
            {
                Engine.Step();
            }
            Print();
        }
    }

    /// <summary>
    /// Holds what the line names, each click a new press; false, having said why, on a word it
    /// does not know.
    /// </summary>
    private static bool Hold(string[] _words)
    {
        // Clearing the current frame's keys as well makes a key held again, such as a second
        // click, go down afresh on the next frame.
        Input.ReleaseAll();
        Vector3 mouse = Input.mousePosition;
        // '5 click' gives 5 frames; '-1 A' makes '-1' the unknown word, so the loop below never
        // runs.
        string unknown = int.TryParse(_words[0], out int frames) && frames >= 0 ? null : _words[0];
        for (int i = 1; i < _words.Length && unknown == null; i++)
        {
            if (_words[i] == "click")
            {
                Input.Held.Add(KeyCode.Mouse0);
            }
            else if (_words[i] == "mouse" && i + 2 < _words.Length && float.TryParse(_words[i + 1], out mouse.x) && float.TryParse(_words[i + 2], out mouse.y))
            {
                // If either number fails to parse, 'mouse' falls through to the branches below and
                // becomes the unknown word.
                i += 2;
            }
            else if (char.IsLetter(_words[i][0]) && Enum.TryParse(_words[i], true, out KeyCode key))
            {
                // The letter test rejects numbers, which Enum.TryParse would otherwise accept;
                // case is ignored, so 'space' holds Space.
                Input.Held.Add(key);
            }
            else
            {
                unknown = _words[i];
            }
        }
        if (unknown != null)
        {
            Console.WriteLine("'" + unknown + "' is no frame count, key, click or mouse X Y: the line is skipped.");
            Input.ReleaseAll();
            return false;
        }
        Input.mousePosition = mouse;
        return true;
    }

    private static void Print()
    {
        string scene = Application.loadedLevelName + string.Format(" {0:0.00}s", Time.timeSinceLevelLoad);
        if (scene.StartsWith("GameOver"))
        {
            Console.WriteLine(scene + ": " + GameObject.Find("GameOver").GetComponent<TextMesh>().text);
            return;
        }
        if (!scene.StartsWith("Main"))
        {
            Console.WriteLine(scene + ": the title screen is reached; the game has no script for it.");
            return;
        }

        GameObject driller = GameObject.Find("Driller");
        DrillerControl control = driller.GetComponent<DrillerControl>();
        MainGameLogic logic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        DepthMeter depth = GameObject.Find("DepthMeter").GetComponent<DepthMeter>();
        OreMeterLogic heat = GameObject.Find("HeatMeter").GetComponent<OreMeterLogic>();
        OreMeterLogic ore = GameObject.Find("OreMeter").GetComponent<OreMeterLogic>();
        // Only active objects are found, so the slot prefab under the inactive holder is left out.
        ExtensionLogic[] slots = UnityEngine.Object.FindObjectsOfType<ExtensionLogic>();
        Vector3 position = driller.transform.position;
        Console.WriteLine("{0} | depth {1}, monster {2} | heat {3:0.0}/{4:0}, ore {5:0}/{6:0} | level {7}, {8} parts | at ({9:0.00}, {10:0.00}) turned {11:0.0} | {12}, transition {13:0.00}",
            scene, depth.MeText.text, depth.DevourerText.text, heat.Value, heat.Max, ore.Value, ore.Max, control.Level,
            driller.transform.childCount - slots.Length, position.x, position.y, driller.transform.rotation.eulerAngles.z,
            logic.PauseMainGame ? "paused" : "playing", logic.TransitionParam);
        if (!logic.PauseMainGame)
        {
            return;
        }
        foreach (ExtensionLogic slot in slots)
        {
            Console.WriteLine("  slot at " + Pixel(slot.transform.position));
        }
        foreach (AddComponentButton button in UnityEngine.Object.FindObjectsOfType<AddComponentButton>())
        {
            Console.WriteLine("  button " + button.Name + " at " + Pixel(button.transform.position));
        }
    }

    /// <summary>
    /// Where a world point shows on the screen, in pixels from the bottom-left.
    /// </summary>
    public static Vector3 ScreenPoint(Vector3 _world)
    {
        Camera camera = Camera.main;
        // The screen's height spans 2 × orthographicSize units, so a size of 8 gives 720 / 16 = 45
        // pixels a unit, and a point 2 units right of the camera lands at x 640 + 90 = 730.
        float pixelsPerUnit = Screen.height / (2 * camera.orthographicSize);
        return (_world - camera.transform.position) * pixelsPerUnit + new Vector3(Screen.width / 2f, Screen.height / 2f);
    }

    private static string Pixel(Vector3 _world)
    {
        Vector3 screen = ScreenPoint(_world);
        return string.Format("({0:0}, {1:0})", screen.x, screen.y);
    }
}
