/*
 * Flashes the alarm sprite and unmutes its sound once driller heat passes 80% of its maximum;
 * otherwise the sprite is held black and silent.
 */
using UnityEngine;

public class AlarmLogic : MonoBehaviour
{
    private DrillerControl m_driller;
    private SpriteRenderer m_renderer;

    private void Start()
    {
        m_driller = GameObject.Find("Driller").GetComponent<DrillerControl>();
        m_renderer = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        float heatPerc = m_driller.CurrentHeat / m_driller.MaxHeat;
        if (heatPerc > 0.8f)
        {
            audio.mute = false;
            // Color.Lerp clamps its parameter, so the negative half of the sine holds black, and
            // one flash cycle lasts about 0.63 s (2π/10).
            m_renderer.color = Color.Lerp(Color.black, Color.red, Mathf.Sin(Time.fixedTime * 10f));
        }
        else
        {
            audio.mute = true;
            m_renderer.color = Color.black;
        }
    }
}
