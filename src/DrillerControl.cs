/*
 * Holds the central state of the player's driller: ore, level, heat and a grid of empty extension
 * slots kept as child objects. Key input turns its rigidbody. Heat rises with depth and while the
 * driller is one unit or more above the devourer, and reaching maximum heat loads the game-over
 * scene. Enough ore raises the level and starts a level-up in MainGameLogic, after which
 * AddComponentButton calls AddExtension and RemoveExtension. Other scripts change CurrentHeat
 * directly, and Update clamps it each frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DrillerControl : MonoBehaviour
{
    private OreMeterLogic m_oreBar;
    private OreMeterLogic m_heatBar;
    public int CurrentOre;
    public float CurrentHeat;
    public GameObject ExtensionPrefab;
    public int Level;
    public int OreToLevel = 10;
    public float MaxHeat = 100;
    private MainGameLogic m_mainGameLogic;
    public AudioClip CollectOreSound;

    /// <summary>
    /// Maps "x{X}y{Y}" keys, built from whole-unit local positions, to the slot objects
    /// AddExtension created.
    /// </summary>
    private Dictionary<string, GameObject> m_extensionMap;
    private GameObject m_devourer;
    private const string KeyFormat = "x{0}y{1}";

    private void Start()
    {
        m_oreBar = GameObject.Find("OreMeter").GetComponent<OreMeterLogic>();
        m_heatBar = GameObject.Find("HeatMeter").GetComponent<OreMeterLogic>();
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        m_devourer = GameObject.Find("Devourer");
        m_extensionMap = new Dictionary<string, GameObject>();
        // Three starting slots: left of, right of and above the centre.
        AddExtension(-1, 0);
        AddExtension(1, 0);
        AddExtension(0, 1);
        // Replaces the field's initial value; level 0 still yields 10.
        OreToLevel = CalculateOreToLevel(Level);
    }

    public void AddExtension(int _x, int _y)
    {
        string key = String.Format(KeyFormat, _x, _y);
        // The key check covers slots made here, and the child scan below also covers placed parts
        // at that cell.
        if (m_extensionMap.ContainsKey(key))
        {
            return;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            Vector3 localPos = transform.GetChild(i).localPosition;
            int x = Mathf.RoundToInt(localPos.x);
            // Rounding matches how AddComponentButton converts slot positions, so a part at
            // (0.999, 0) occupies (1, 0).
            int y = Mathf.RoundToInt(localPos.y);

            if (x == _x && y == _y)
            {
                return;
            }
        }

        GameObject newObject = Instantiate(ExtensionPrefab) as GameObject;
        newObject.transform.parent = transform;
        newObject.transform.localPosition = new Vector3(_x, _y);
        newObject.transform.localRotation = Quaternion.identity;

        m_extensionMap.Add(key, newObject);
    }

    public void RemoveExtension(int _x, int _y)
    {
        string key = String.Format(KeyFormat, _x, _y);
        // Only slots recorded by AddExtension are removed; a placed part at that cell is left
        // alone.
        if (!m_extensionMap.ContainsKey(key))
        {
            return;
        }
        GameObject go = m_extensionMap[key];
        m_extensionMap.Remove(key);
        Destroy(go);
    }

    void Update()
    {
        int numExtensions = transform.childCount;
        // Children carrying ExtensionLogic are empty slots, so the remaining count is the attached
        // parts, each adding 5 to the mass.
        numExtensions -= GetComponentsInChildren<ExtensionLogic>().Length;
        rigidbody2D.mass = numExtensions * 5.0f;

        // One is added so the turning rate stays non-zero when there are no DrillerEngine
        // children.
        int numEngines = GetComponentsInChildren<DrillerEngine>().Length + 1;

        if (!m_mainGameLogic.PauseMainGame)
        {
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.LeftArrow))
            {
                // Turning rate grows with engines and shrinks as parts are added; the fixed step keeps
                // it the same at any frame rate.
                rigidbody2D.angularVelocity = 4000 * numEngines * Time.fixedDeltaTime / numExtensions;
            }
            else if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.RightArrow))
            {
                // For example, with one engine (count 2), a 0.02 s step and 4 parts, the rate is
                // -4000*2*0.02/4 = -40 degrees per second, turning clockwise.
                rigidbody2D.angularVelocity = -4000 * numEngines * Time.fixedDeltaTime / numExtensions;
            }
            else
            {
                rigidbody2D.angularVelocity = 0.0f;
            }
        }
        else
        {
            rigidbody2D.angularVelocity = 0.0f;
        }


        // Clamping here catches heat added or removed elsewhere, such as by coolant, engines and
        // the laser, before it is drawn and checked.
        CurrentHeat = Mathf.Clamp(CurrentHeat, 0, MaxHeat);

        UpdateHeatVisuals();

        // After the clamp, this is reached only when heat equals MaxHeat exactly.
        if (CurrentHeat >= MaxHeat)
        {
            Application.LoadLevel("GameOver");
        }
    }

    private void FixedUpdate()
    {
        if (m_mainGameLogic.PauseMainGame)
        {
            return;
        }

        // Disallow cheaty flying
        if (transform.position.y >= m_devourer.transform.position.y + 1.0f)
        {
            // This is about 75 heat per second at 50 steps per second, against a default MaxHeat
            // of 100.
            CurrentHeat += 1.5f;
        }

        // Add heat based on depth
        {
            float depthConstant = 0.0005f;
            float depthForHeatGain = -transform.position.y;
            // At y = -200 this adds 0.1 per step, which equals one coolant's default CoolAmount.
            CurrentHeat += depthForHeatGain * depthConstant;

			// Keeps the deepest depth reached, for the game-over screen.
			Base.ScoreTrack.DepthScore = Mathf.Max(Base.ScoreTrack.DepthScore, -transform.position.y);
        }
    }

    private void UpdateHeatVisuals()
    {
        // Tints every child sprite from white to red by the heat fraction.
        float heatValue = Mathf.Clamp01(CurrentHeat / MaxHeat);
        Color heatColor = Color.Lerp(Color.white, Color.red, heatValue);
        for (int i = 0; i < transform.childCount; i++)
        {
            SpriteRenderer heatRenderer = transform.GetChild(i).GetComponent<SpriteRenderer>();
            if (heatRenderer != null)
            {
                heatRenderer.color = heatColor;
            }
        }

        m_heatBar.Max = MaxHeat;
        m_heatBar.Value = CurrentHeat;
    }

    public void AddOre(int _oreValue)
    {
        CurrentOre += _oreValue;
        // At most one level is gained per call, and surplus ore carries over: 12 ore against a
        // threshold of 10 leaves 2, with a next threshold of 12.
        if (CurrentOre >= OreToLevel)
        {
            CurrentOre -= OreToLevel;
            Level++;
            m_mainGameLogic.BeginLevelUp();
            OreToLevel = CalculateOreToLevel(Level);
        }
        UpdateBars();
    }

    private static int CalculateOreToLevel(int _level)
    {
        if(_level == 0)
        {
            return 10;
        }

        int previousLevel = CalculateOreToLevel(_level - 1);
        // Each level needs 25% more ore than the last, truncated: 10, 12, 15, 18, 22. The
        // recursion depth equals the level.
        return (int)(previousLevel + previousLevel * 0.25f);
    }

    private void UpdateBars()
    {
        m_oreBar.Value = CurrentOre;
        m_oreBar.Max = OreToLevel;
    }
}
