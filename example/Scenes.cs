/*
 * Builds each scene's objects in code and registers the builders under their scene names for
 * Application.LoadLevel. Make is the base every builder uses. Parts, slots, debris and flames are
 * made once under an inactive holder and handed to behaviours as prefabs to clone. BuildMain lays
 * out the camera, game logic, prefabs, driller, monster, GUI and a field of rock, while
 * BuildGameOver makes only the results text. Objects are created in the order in which the engine
 * then sends them messages each frame.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, built in code from the game's behaviours with the fields a scene file would set.
/// Art is blank and sounds are empty clips.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Levels["Main"] = BuildMain;
        Engine.Levels["GameOver"] = BuildGameOver;
        // TitleScreen builds nothing, so loading it leaves an empty scene.
        Engine.Levels["TitleScreen"] = () => { };
    }

    private static GameObject Make(string _name, GameObject _parent = null, float _x = 0, float _y = 0)
    {
        GameObject gameObject = new GameObject(_name);
        if (_parent != null)
        {
            gameObject.transform.parent = _parent.transform;
        }
        // This is set after the parent because the parent setter keeps the world position, which
        // would leave the offset at minus the parent's position; writing the local offset last
        // puts it relative to the parent.
        gameObject.transform.localPosition = new Vector3(_x, _y);
        return gameObject;
    }

    private static SpriteRenderer MakeRenderer(string _name, GameObject _parent, float _x = 0, float _y = 0)
    {
        return Make(_name, _parent, _x, _y).AddComponent<SpriteRenderer>();
    }

    private static GameObject MakePart(string _name, GameObject _prefabs)
    {
        GameObject part = Make(_name, _prefabs);
        part.AddComponent<SpriteRenderer>();
        // The drill gets an edge collider in BuildMain instead of a box.
        if (_name != "Drill")
        {
            part.AddComponent<BoxCollider2D>();
        }
        return part;
    }

    private static void BuildMain()
    {
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        CameraFollow follow = camera.AddComponent<CameraFollow>();

        GameObject mainGameLogic = Make("MainGameLogic");
        mainGameLogic.AddComponent<AudioSource>();
        MainGameLogic logic = mainGameLogic.AddComponent<MainGameLogic>();
        logic.LevelUpSound = new AudioClip();
        logic.AffixSound = new AudioClip();

        // Prefabs sit under an inactive holder, out of play, as assets do.
        GameObject prefabs = Make("Prefabs");
        // While the holder is inactive, it and every child get no messages and are skipped by Find
        // and FindObjectsOfType; a clone is made without a parent, so it starts active.
        prefabs.SetActive(false);
        GameObject debris = Make("Debris", prefabs);
        debris.AddComponent<SpriteRenderer>();
        debris.AddComponent<Debris>();
        GameObject flame = Make("ThrustFlame", prefabs);
        flame.AddComponent<SpriteRenderer>();
        ThrustFlameLogic thrust = flame.AddComponent<ThrustFlameLogic>();
        GameObject slot = Make("Extension", prefabs);
        slot.AddComponent<BoxCollider2D>();
        MakeRenderer("Cog", slot);
        MakeRenderer("SchematicSelected", slot);
        slot.AddComponent<ExtensionLogic>();

        GameObject engine = MakePart("Engine", prefabs);
        // The engine is given the flame's ThrustFlameLogic, not its object, as its flame prefab.
        engine.AddComponent<DrillerEngine>().ThrustPrefab = thrust;
        GameObject drill = MakePart("Drill", prefabs);
        drill.AddComponent<EdgeCollider2D>();
        drill.AddComponent<AudioSource>();
        drill.AddComponent<DrillLogic>();
        GameObject laser = MakePart("Laser", prefabs);
        laser.AddComponent<AudioSource>();
        DrillerLaser turret = laser.AddComponent<DrillerLaser>();
        turret.m_laser = MakeRenderer("Beam", laser).gameObject;
        turret.HitGlow = MakeRenderer("HitGlow", laser);
        turret.TurretGlow = MakeRenderer("TurretGlow", laser);
        GameObject coolant = MakePart("Coolant", prefabs);
        coolant.AddComponent<AnimatedSprite>().Frames = new List<Sprite> { new Sprite(), new Sprite() };
        coolant.AddComponent<DrillerCoolant>();

        GameObject driller = Make("Driller");
        DrillerControl control = driller.AddComponent<DrillerControl>();
        control.ExtensionPrefab = slot;
        control.CollectOreSound = new AudioClip();
        // A fall of 2.45 a second squared: one engine (40 a step on 5 mass a part) lifts the core
        // with its drill and one more part.
        driller.AddComponent<Rigidbody2D>().gravityScale = 0.25f;
        driller.AddComponent<AudioSource>();
        driller.AddComponent<BoxCollider2D>();
        driller.AddComponent<SpriteRenderer>();
        // The clone of the drill prefab is active because it has no parent; once parented, it sits
        // one unit below the driller's centre.
        GameObject startDrill = (GameObject)Object.Instantiate(drill);
        startDrill.transform.parent = driller.transform;
        startDrill.transform.localPosition = new Vector3(0, -1);
        follow.Target = driller.transform;

        // The monster starts 100 units above the driller, which starts at the origin.
        GameObject devourer = Make("Devourer", null, 0, 100);
        DevourererLogic devourerLogic = devourer.AddComponent<DevourererLogic>();
        devourerLogic.Fore = MakeRenderer("Fore", devourer);
        devourerLogic.Back = MakeRenderer("Back", devourer);
        GameObject eye = Make("Eye", devourer);
        eye.AddComponent<DevourererEye>().Pupil = MakeRenderer("Pupil", eye).gameObject;

        // The order of the parts must match the descriptions in BuildGUI, which are read by the
        // same index.
        BuildGUI(new[] { engine, drill, laser, coolant });

        // Rock from 3 below the driller: ore in the drill's path for the first two level-ups, and
        // lava rocks: one on the surface, one in that path for the laser to clear.
        for (int x = -15; x <= 15; x++)
        {
            // 31 columns by 40 rows make 1240 blocks, with the top row centred at y −3.
            for (int y = -3; y >= -42; y--)
            {
                GameObject rock = Make("Rock", null, x, y);
                rock.AddComponent<BoxCollider2D>();
                rock.AddComponent<SpriteRenderer>();
                // There are three lava rocks; the one at (−5, −10) is off the drill's column.
                if ((x == 2 && y == -3) || (x == 0 && y == -13) || (x == -5 && y == -10))
                {
                    rock.AddComponent<LavaRockLogic>();
                    // A lava rock gets no Tile, so it holds no ore and leaves no debris.
                    continue;
                }
                Tile tile = rock.AddComponent<Tile>();
                tile.DebrisPrefab = debris;
                // Ore sits in column 0 at y −3, −4, −5, −7, −8 and −9, six blocks of 4 for 24 ore
                // in all; y −6 holds none.
                tile.Ore = x == 0 && y >= -9 && y != -6 ? 4 : 0;
            }
        }
    }

    private static void BuildGUI(GameObject[] _parts)
    {
        // GUI units: 16 of them span the screen's height when the camera's size is 8.
        GameObject gui = Make("GUI");
        MakeRenderer("Fader", gui);
        gui.AddComponent<GUIRoot>();
        foreach (string meterName in new[] { "OreMeter", "HeatMeter" })
        {
            // The ore bar is at y −1, and the heat bar is one unit below it.
            GameObject meter = Make(meterName, gui, 1, meterName == "OreMeter" ? -1 : -2);
            OreMeterLogic bar = meter.AddComponent<OreMeterLogic>();
            bar.Fill = MakeRenderer("Fill", meter).transform;
            // Both bars are full at 10; OreMeterLogic scales Fill's width by Value / 10.
            bar.Max = 10;
        }

        GameObject depth = Make("DepthMeter", gui, 27, -2);
        DepthMeter depthMeter = depth.AddComponent<DepthMeter>();
        depthMeter.DevourerIcon = MakeRenderer("DevourerIcon", depth).gameObject;
        depthMeter.DevourerText = Make("DevourerText", depth).AddComponent<TextMesh>();
        // The driller's icon and text sit 10 units below the monster's.
        depthMeter.MeIcon = MakeRenderer("MeIcon", depth, 0, -10).gameObject;
        depthMeter.MeText = Make("MeText", depth, 1, -10).AddComponent<TextMesh>();

        GameObject alarm = Make("Alarm", gui, 14, -1);
        alarm.AddComponent<SpriteRenderer>();
        alarm.AddComponent<AudioSource>();
        alarm.AddComponent<AlarmLogic>();

        GameObject panel = Make("LevelUPGUI", gui);
        panel.AddComponent<LevelUpGUIRoot>();
        string[] descriptions = { "Pushes up on W, down on S.", "Cuts the rock it touches.",
            "Cuts toward the mouse while the button is held.", "Takes heat away." };
        for (int i = 0; i < _parts.Length; i++)
        {
            // Buttons are named after their parts and stacked 2 units apart from y −4: engine −4,
            // drill −6, laser −8, coolant −10.
            GameObject button = Make(_parts[i].name, panel, 2, -4 - 2 * i);
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
            MakeRenderer("Highlighted", button);
            AddComponentButton addButton = button.AddComponent<AddComponentButton>();
            addButton.Component = _parts[i];
            addButton.Name = _parts[i].name;
            addButton.Description = descriptions[i];
        }

        MakeRenderer("LevelUpMessage", gui, 14, -4).enabled = false;
    }

    private static void BuildGameOver()
    {
        GameObject results = Make("GameOver");
        // The results text lives on the same object; Program reads it through the GameOver
        // object's TextMesh.
        results.AddComponent<GameOverLogic>().resultsText = results.AddComponent<TextMesh>();
    }
}
