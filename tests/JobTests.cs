using System.Linq;
using System.Text.RegularExpressions;
using Base;
using UnityEngine;
using Xunit;

// The stand-in's scene, input and time are static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job, played through the example's Main scene with held keys and the mouse.
/// </summary>
public class JobTests
{
    private DrillerControl m_driller;
    private MainGameLogic m_main;

    public JobTests()
    {
        // Input is static, so it is released before the scene loads; otherwise keys still held by
        // the last test would act in the new scene's first frames.
        Scenes.Register();
        Input.ReleaseAll();
        Application.LoadLevel("Main");
        Engine.Step();
        Frames(1);
        m_driller = Find<DrillerControl>("Driller");
        m_main = Find<MainGameLogic>("MainGameLogic");
    }

    private static T Find<T>(string _name) where T : Component => GameObject.Find(_name).GetComponent<T>();

    /// <summary>
    /// Keys are released before each call and the given ones are held for all _count steps, so
    /// nothing carries from one call to the next. With no keys, it only lets time pass.
    /// </summary>
    private static void Frames(int _count, params KeyCode[] _held)
    {
        Input.ReleaseAll();
        _held.ToList().ForEach(k => Input.Held.Add(k));
        for (int i = 0; i < _count; i++)
        {
            Engine.Step();
        }
    }

    /// <summary>Frames with the mouse kept over a world point as the camera moves.</summary>
    private static void Aim(Vector2 _world, int _count, params KeyCode[] _held)
    {
        for (int i = 0; i < _count; i++)
        {
            Input.mousePosition = Program.ScreenPoint(_world);
            Frames(1, _held);
        }
    }

    /// <summary>
    /// Compares local positions exactly, so it finds slots only at whole-number grid spots. It
    /// returns null when there is none, which later checks use to see that a slot was taken.
    /// </summary>
    private static ExtensionLogic Slot(int _x, int _y) => Object.FindObjectsOfType<ExtensionLogic>()
        .FirstOrDefault(s => s.transform.localPosition.x == _x && s.transform.localPosition.y == _y);

    /// <summary>
    /// Adds exactly the ore that is still needed, so only one level is gained. The 52 frames are
    /// one more than the 51 after which the level-up test sees TransitionParam reach 1, so the part
    /// buttons can be clicked on return.
    /// </summary>
    private void LevelUp()
    {
        m_driller.AddOre(m_driller.OreToLevel);
        Frames(52);
    }

    private static void Click(Component _target) => Aim(_target.transform.position, 1, KeyCode.Mouse0);

    /// <summary>
    /// The first click selects the slot and the second picks the part button by Name. First throws
    /// if no button has that name.
    /// </summary>
    private static void Place(string _part, int _x, int _y)
    {
        Click(Slot(_x, _y));
        Click(Object.FindObjectsOfType<AddComponentButton>().First(b => b.Name == _part));
    }

    /// <summary>
    /// Single throws unless the driller has exactly one T, so each test places at most one part of
    /// any kind it reads back this way.
    /// </summary>
    private GameObject Part<T>() where T : Component => m_driller.GetComponentsInChildren<T>().Single().gameObject;

    [Fact]
    public void SteeringTurnsByEnginesOverPartsUnlessPaused()
    {
        // 4000 x (no engine + the core) x 0.02 / 1 part = 80 degrees a second, 1.6 a frame from
        // the second frame on.
        Frames(11, KeyCode.D);
        // Ten turning frames out of eleven at 1.6 degrees each give 16 degrees clockwise, which is
        // read back as 344.
        Assert.Equal(360 - 16, m_driller.transform.rotation.eulerAngles.z, 2);
        // The same rate on a faster machine.
        Time.deltaTime = 0.01f;
        // LeftArrow turns the other way. Half the usual frame time must still give exactly 80
        // degrees a second, and deltaTime is put back before the check so later frames are normal.
        Frames(1, KeyCode.LeftArrow);
        Time.deltaTime = 0.02f;
        Assert.Equal(80, m_driller.rigidbody2D.angularVelocity, 3);
        m_main.BeginLevelUp();
        // A paused game takes no steering.
        Frames(5, KeyCode.A);
        Assert.Equal(0, m_driller.rigidbody2D.angularVelocity);
    }

    [Fact]
    public void EnginesLiftAndPushWithShortLivedFlamesAndHeat()
    {
        LevelUp();
        Place("Engine", 0, 1);
        float y = m_driller.transform.position.y, heat = m_driller.CurrentHeat;
        Frames(10, KeyCode.W);
        // The bounds of about 0.1 over ten frames of one engine's thrust mean roughly 0.01 heat a
        // frame.
        Assert.InRange(m_driller.CurrentHeat - heat, 0.099f, 0.11f);
        Assert.NotEmpty(Object.FindObjectsOfType<ThrustFlameLogic>());
        Frames(40, KeyCode.W);
        Assert.True(m_driller.transform.position.y > y);
        float rising = m_driller.rigidbody2D.velocity.y;
        Frames(5, KeyCode.S);
        Assert.True(m_driller.rigidbody2D.velocity.y < rising - 0.6f);
        // Eleven frames with nothing held are enough for every flame to be gone.
        Frames(11);
        Assert.Empty(Object.FindObjectsOfType<ThrustFlameLogic>());
    }

    [Fact]
    public void DrillerFallsOntoRockCutsItAndCollectsOre()
    {
        // Sixty frames let the driller drop onto the tile below it at (0, -3) and start cutting.
        // The tile is only partly worn by then, and the drill's sound is playing.
        Frames(60);
        Tile under = Object.FindObjectsOfType<Tile>().Single(t => t.transform.position.x == 0 && t.transform.position.y == -3);
        Assert.InRange(under.Health, 0.2f, 0.9f);
        Assert.False(Part<DrillLogic>().GetComponent<AudioSource>().mute);
        Frames(60);
        Assert.DoesNotContain(under, Object.FindObjectsOfType<Tile>());
        Assert.True(m_driller.transform.position.y < -1.1f);
        Assert.Equal(0.4f, Find<OreMeterLogic>("OreMeter").Fill.localScale.x, 4);
    }

    [Fact]
    public void LaserTurnsToTheMouseCutsTheFirstTileBlowsUpLavaAndBurnsTheMonster()
    {
        LevelUp();
        Place("Laser", 0, 1);
        Vector2 lava = Object.FindObjectsOfType<LavaRockLogic>().Single(l => l.transform.position.y == -3).transform.position;
        // Eighty frames of aiming let the laser finish turning. The expected angle adds 360
        // because Atan2 is negative for a target below, while eulerAngles.z lies in [0, 360).
        Aim(lava, 80);
        Transform laser = Part<DrillerLaser>().transform;
        Vector3 toLava = (Vector3)lava - laser.position;
        Assert.Equal(360 + Mathf.Atan2(toLava.y, toLava.x) * Mathf.Rad2Deg, laser.rotation.eulerAngles.z, 1f);
        float heat = m_driller.CurrentHeat;
        // One clicked frame is enough to destroy the lava rock. The tile at (2, -4) behind it
        // ending at 0.99 shows it was only lightly damaged, not cut through.
        Aim(lava, 1, KeyCode.Mouse0);
        Assert.DoesNotContain(Object.FindObjectsOfType<LavaRockLogic>(), l => l.transform.position.y == -3);
        Tile behind = Object.FindObjectsOfType<Tile>().Single(t => t.transform.position.x == 2 && t.transform.position.y == -4);
        Assert.Equal(0.99f, behind.Health, 4);
        Assert.NotEmpty(Object.FindObjectsOfType<Debris>());
        Assert.True(m_driller.CurrentHeat - heat >= 0.1f);

        DevourererLogic monster = Find<DevourererLogic>("Devourer");
        // The laser is first turned straight up for 60 frames. The monster is then put in that
        // line by hand just before the single shot, so exactly one burn is recorded.
        Aim(new Vector2(0, 20), 60);
        monster.transform.position = new Vector3(0, 5);
        Aim(new Vector2(0, 20), 1, KeyCode.Mouse0);
        Assert.Equal(1, monster.BurnAmount);
        Assert.Equal(5 - monster.Speed * 0.02f + 0.02f, monster.transform.position.y, 4);
    }

    [Fact]
    public void HeatGrowsWithDepthCoolsWithCoolantAlarmsTintsAndEndsTheGame()
    {
        Frames(60);
        Assert.True(m_driller.CurrentHeat > 0);
        LevelUp();
        Place("Coolant", 0, 1);
        // Heat that had risen with depth ends at exactly 0, not below it.
        Frames(5);
        Assert.Equal(0, m_driller.CurrentHeat);
        GameObject alarm = GameObject.Find("Alarm");
        Assert.True(alarm.GetComponent<AudioSource>().mute);
        // Heat is set directly instead of being built up, and one frame is enough for the alarm
        // and the tint to follow it.
        m_driller.CurrentHeat = 85;
        Frames(1);
        Assert.False(alarm.GetComponent<AudioSource>().mute);
        Assert.InRange(Part<DrillLogic>().GetComponent<SpriteRenderer>().color.g, 0.1f, 0.2f);
        // Over the top, as the coolant takes some back before the check.
        m_driller.CurrentHeat = 101;
        Frames(1);
        Assert.Equal("GameOver", Application.loadedLevelName);
    }

    [Fact]
    public void LevelUpPausesShowsTheSlotsAndPanelAndRaisesTheTarget()
    {
        // The first target is 10, since 25 ore gives one level and leaves 15.
        m_driller.AddOre(25);
        Assert.True(m_main.PauseMainGame && m_driller.rigidbody2D.isKinematic);
        Assert.True(Find<SpriteRenderer>("LevelUpMessage").enabled);
        // One level a call, the rest of the ore kept.
        Assert.Equal(1, m_driller.Level);
        Assert.Equal(15, m_driller.CurrentOre);
        Assert.False(Slot(0, 1).transform.FindChild("Cog").GetComponent<SpriteRenderer>().enabled);
        Frames(51);
        Assert.Equal(1, m_main.TransitionParam);
        Assert.True(Slot(0, 1).transform.FindChild("Cog").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(4, Object.FindObjectsOfType<AddComponentButton>().Length);
        Assert.Equal(12, m_driller.OreToLevel);
        // The targets go 10, 12, 15, 18, 22. This matches each one times 1.2 rounded up: 12 × 1.2
        // = 14.4 → 15, and 18 × 1.2 = 21.6 → 22.
        foreach (int target in new[] { 15, 18, 22 })
        {
            m_driller.AddOre(m_driller.OreToLevel);
            Assert.Equal(target, m_driller.OreToLevel);
        }
    }

    [Fact]
    public void PlacingAPartAttachesItOpensFreeNeighboursAndResumes()
    {
        // Ten ore meets the first target exactly and starts a level-up, which is still running
        // after 10 frames.
        m_driller.AddOre(10);
        Frames(10);
        // Clicks before the transition is done do nothing.
        Place("Drill", 0, 1);
        Assert.True(m_main.PauseMainGame);
        // These 42 frames make 52 in all, as in LevelUp, after which the slot answers to hover and
        // clicks.
        Frames(42);
        SpriteRenderer selected = Slot(0, 1).transform.FindChild("SchematicSelected").GetComponent<SpriteRenderer>();
        Aim(Slot(0, 1).transform.position, 1);
        Assert.True(selected.enabled);
        Click(Slot(0, 1));
        Assert.True(Slot(0, 1).ThisIsSelected);
        // A click far from any slot or button clears the selection.
        Aim(new Vector2(5, 5), 1, KeyCode.Mouse0);
        Assert.False(Slot(0, 1).ThisIsSelected);

        // Placing a part ends the pause in the same frame. The buttons and the used slot are gone
        // after the next frame, and the free neighbours above and to the right of (0, 1) are open.
        Place("Engine", 0, 1);
        Assert.False(m_main.PauseMainGame || m_driller.rigidbody2D.isKinematic);
        Frames(1);
        Assert.Empty(Object.FindObjectsOfType<AddComponentButton>());
        Assert.Null(Slot(0, 1));
        Assert.Equal(1, Part<DrillerEngine>().transform.localPosition.y, 4);
        Assert.NotNull(Slot(0, 2));
        Assert.NotNull(Slot(1, 1));

        LevelUp();
        // The part at (1, 1) opens (2, 1), while (0, 1) stays taken and is not opened again.
        Place("Engine", 1, 1);
        Frames(1);
        Assert.NotNull(Slot(2, 1));
        Assert.Null(Slot(0, 1));
        LevelUp();
        int slots = Object.FindObjectsOfType<ExtensionLogic>().Length;
        Place("Drill", 2, 1);
        // The slot count drops by exactly one, so this placement opens no new slot.
        Assert.Equal(slots - 1, Object.FindObjectsOfType<ExtensionLogic>().Length);
    }

    [Fact]
    public void MonsterSpeedsUpKeepsNearTheCameraHeatsAFlyerAndWatches()
    {
        DevourererLogic monster = Find<DevourererLogic>("Devourer");
        float speed = monster.Speed;
        // Speed rises by SpeedUpRate each frame and is capped at MaxSpeed within 200 frames.
        Frames(1);
        Assert.Equal(speed + monster.SpeedUpRate, monster.Speed, 4);
        Frames(200);
        Assert.Equal(monster.MaxSpeed, monster.Speed);
        m_driller.transform.position = new Vector3(4, 0);
        monster.transform.position = new Vector3(0, -50);
        float heat = m_driller.CurrentHeat;
        // In one frame the monster goes from y -50 to 3 under the camera, so it is put there
        // directly rather than moved at its speed.
        Frames(1);
        Transform camera = Camera.main.transform;
        Assert.Equal(camera.position.x, monster.transform.position.x);
        Assert.Equal(camera.position.y - 3, monster.transform.position.y, 4);
        Assert.True(m_driller.CurrentHeat - heat >= 1.5f);
        Vector3 pupil = GameObject.Find("Pupil").transform.localPosition;
        Assert.True(pupil.x > 0 && pupil.y > 0 && pupil.y <= 0.5f);
    }

    [Fact]
    public void DepthMeterShowsDepthAndTheMonstersDistance()
    {
        Frames(60);
        DepthMeter meter = Find<DepthMeter>("DepthMeter");
        // Depth is the driller's y negated, and the gap is the monster's y plus that depth. For
        // example, a driller at -1 and a monster at 10 give a depth of 1 and a gap of 11.
        float depth = -m_driller.transform.position.y, gap = Find<DevourererLogic>("Devourer").transform.position.y + depth;
        Assert.Equal(string.Format("{0:0.00}m", depth), meter.MeText.text);
        Assert.Equal(string.Format("-{0:0.00}m", gap), meter.DevourerText.text);
        // The monster's icon sits at the driller icon's height times 1 - gap/200, so a gap of 50
        // puts it at three quarters of that height.
        Assert.Equal(meter.MeIcon.transform.localPosition.y * (1 - gap / 200), meter.DevourerIcon.transform.localPosition.y, 3);
        // At y 500 the gap is over 200, so both the text and the icon stop at the 200 limit.
        Find<DevourererLogic>("Devourer").transform.position = new Vector3(0, 500);
        Frames(1);
        Assert.Equal("-200.00m", meter.DevourerText.text);
        Assert.Equal(0, meter.DevourerIcon.transform.localPosition.y);
    }

    [Fact]
    public void ScoreKeepsTheDeepestAndTheResultsScreenLeadsToTheTitle()
    {
        // DepthScore is static, so it is zeroed first; otherwise an earlier test's depth would
        // stay in it.
        ScoreTrack.DepthScore = 0;
        Frames(60);
        float deepest = ScoreTrack.DepthScore;
        Assert.InRange(deepest, 0.9f, 1.0f);
        // Moving up to y 5 before the game ends must not lower the score, which keeps the deepest
        // point reached.
        m_driller.transform.position = new Vector3(0, 5);
        m_driller.CurrentHeat = 101;
        Frames(2);
        Assert.Equal(deepest, ScoreTrack.DepthScore);
        string text = Find<TextMesh>("GameOver").text;
        Assert.Matches(new Regex(@"^You reached \d+\.\d\dm!$"), text);
        // The number sits between the 12 characters of "You reached " and the 2 of "m!", which is
        // what Substring(12, Length - 14) cuts out.
        Assert.Equal(deepest, float.Parse(text.Substring(12, text.Length - 14)), 2);
        Frames(40, KeyCode.Space);
        Assert.Equal("GameOver", Application.loadedLevelName);
        Frames(20);
        // Return is held in a frame of its own after the idle ones, so Space is no longer down.
        Frames(1, KeyCode.Return);
        Assert.Equal("TitleScreen", Application.loadedLevelName);
    }

    [Fact]
    public void CameraEasesAndZoomsAndTheGuiStaysAtTheTopLeft()
    {
        Camera camera = Camera.main;
        Assert.Equal(11.25f, camera.orthographicSize);
        m_driller.transform.position = new Vector3(10, 0);
        Frames(1);
        // After a jump to x 10, the camera is only near x 1 one frame later, so it eases toward
        // the driller instead of snapping.
        Assert.Equal(1, camera.transform.position.x, 1);
        LevelUp();
        Assert.Equal(9, camera.orthographicSize);
        Transform gui = GameObject.Find("GUI").transform;
        // Once zoomed to 9, the GUI is placed at the screen's top-left corner in world space and
        // scaled 9/8, which is the size over 8.
        Assert.Equal((Vector2)camera.ScreenToWorldPoint(new Vector3(0, Screen.height)), (Vector2)gui.position);
        Assert.Equal(9 / 8f, gui.localScale.x);
        Assert.Equal(0.7f, Find<SpriteRenderer>("Fader").color.a, 4);
    }

    [Fact]
    public void CoolantAnimationStepsWrapsAndSpeedsUpWithHeat()
    {
        LevelUp();
        Place("Coolant", 0, 1);
        AnimatedSprite animation = Part<AnimatedSprite>().GetComponent<AnimatedSprite>();
        SpriteRenderer renderer = animation.GetComponent<SpriteRenderer>();
        // The first sprite shows for 5 frames and the second by 17. Ten frames later the first is
        // back, so the animation wraps around.
        Frames(5);
        Assert.Same(animation.Frames[0], renderer.sprite);
        Frames(12);
        Assert.Same(animation.Frames[1], renderer.sprite);
        Frames(10);
        Assert.Same(animation.Frames[0], renderer.sprite);
        m_driller.CurrentHeat = 50;
        Frames(1);
        // At heat 50 the time between sprites drops to about 0.125 s.
        Assert.InRange(animation.TimeBetwenFrames, 0.12f, 0.13f);
    }

    [Fact]
    public void TilePaysItsOreOnceWhenHitTwiceInAFrame()
    {
        Tile ore = Object.FindObjectsOfType<Tile>().First(t => t.Ore == 4);
        // Both hits come before any step, and the ore stays 4 rather than 8, so the tile pays out
        // only once.
        ore.Damage(1);
        ore.Damage(1);
        Assert.Equal(4, m_driller.CurrentOre);
    }
}
