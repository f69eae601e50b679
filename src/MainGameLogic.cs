/*
 * Runs the level-up cycle. BeginLevelUp pauses play, freezes the driller's physics, plays a sound
 * and shows the message, and EndLevelUp reverses each of those steps. Update moves TransitionParam
 * toward 1 or 0 at one unit per second. Other scripts read this value to fade the GUI and to
 * enable slots and buttons only at exactly 1.
 */
using UnityEngine;

public class MainGameLogic : MonoBehaviour
{
    public bool PauseMainGame;
    public AudioClip LevelUpSound;
    public AudioClip AffixSound;
    public float TransitionParam;

    private bool m_levellingUp;
    private GameObject m_driller;
    private GameObject m_levelUpVisual;

    private void Start ()
    {
        m_driller = GameObject.Find("Driller");
        m_levelUpVisual = GameObject.Find("LevelUpMessage");
    }

    private void Update ()
    {
        if (m_levellingUp && TransitionParam < 1.0f)
        {
            TransitionParam += Time.deltaTime;
        }
        if (!m_levellingUp && TransitionParam > 0.0f)
        {
            TransitionParam -= Time.deltaTime;
        }
        TransitionParam = Mathf.Clamp01(TransitionParam);
        // The camera zoom follows the same value each frame.
        Camera.main.GetComponent<CameraFollow>().TransitionParam = TransitionParam;
    }

    public void BeginLevelUp()
    {
        PauseMainGame = true;
        m_levellingUp = true;
        // Making the driller kinematic stops forces and gravity from moving it while a part is
        // chosen.
        m_driller.rigidbody2D.isKinematic = true;
        audio.PlayOneShot(LevelUpSound);
        m_levelUpVisual.GetComponent<SpriteRenderer>().enabled = true;
    }

    public void EndLevelUp()
    {
        m_levellingUp = false;
        PauseMainGame = false;
        m_driller.rigidbody2D.isKinematic = false;
        audio.PlayOneShot(AffixSound);
        m_levelUpVisual.GetComponent<SpriteRenderer>().enabled = false;
    }
}
