/*
 * Each physics step while play runs, removes a fixed amount of driller heat. It also speeds its
 * animation as heat rises, from 0.2 s per frame when cool to 0.05 s at full heat.
 */
using UnityEngine;

public class DrillerCoolant : MonoBehaviour 
{
    private DrillerControl m_driller;
    public float CoolAmount = 0.1f;
    private AnimatedSprite m_spriteAnimation;
    private MainGameLogic m_mainGameLogic;

	private void Start ()
    {
        m_driller = GameObject.Find("Driller").GetComponent<DrillerControl>();
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        m_spriteAnimation = GetComponent<AnimatedSprite>();
	}

    private void FixedUpdate()
    {
        if (m_mainGameLogic.PauseMainGame)
        {
            return;
        }
        // Heat may dip below zero here until the next Update in DrillerControl clamps it.
        m_driller.CurrentHeat -= CoolAmount;
        float heatPerc = m_driller.CurrentHeat / m_driller.MaxHeat; 
        // Mathf.Lerp clamps, so a negative heat fraction still gives 0.2.
        m_spriteAnimation.TimeBetwenFrames = Mathf.Lerp(0.2f, 0.05f, heatPerc);
    }
}
