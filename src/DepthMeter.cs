/*
 * Slides the devourer icon along the meter toward the player icon as the vertical gap between
 * driller and devourer shrinks, and labels both icons with distances in metres.
 */
using Base;
using UnityEngine;

public class DepthMeter : MonoBehaviour
{
    public GameObject DevourerIcon;
    public TextMesh DevourerText;
    public GameObject MeIcon;
    public TextMesh MeText;
    private GameObject m_driller;
    private GameObject m_devourer;
    private Vector2 m_devourerStart;

    private void Start()
    {
        m_driller = GameObject.Find("Driller");
        m_devourer = GameObject.Find("Devourer");
        m_devourerStart = DevourerIcon.transform.localPosition;
    }

    private void FixedUpdate ()
    {
        float drillerPos = m_driller.transform.position.y;
        float devourerPos = m_devourer.transform.position.y;
        // The gap is capped at 200 units. For example, a 50-unit gap gives 1 - 50/200 = 0.75,
        // which places the icon three quarters of the way to the player icon.
        float devourerDistance = Mathf.Clamp(Mathf.Abs(drillerPos - devourerPos), 0, 200);
        float distanceValue = 1.0f - devourerDistance / 200.0f;

        DevourerIcon.transform.localPosition = Vector2.Lerp(m_devourerStart, MeIcon.transform.localPosition, distanceValue);
        DevourerText.transform.localPosition = DevourerIcon.transform.localPosition + Vector3.right;

        DevourerText.text = string.Format("-{0:0.00}m", devourerDistance);
        // Depth is shown as positive because the driller descends along negative y.
        MeText.text = string.Format("{0:0.00}m", -drillerPos);
    }
}
