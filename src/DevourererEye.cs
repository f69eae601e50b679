/*
 * Places the pupil one unit from the eye centre, along the normalized direction to the driller,
 * with the vertical part halved.
 */
using UnityEngine;

public class DevourererEye : MonoBehaviour
{
    public GameObject Pupil;
    private GameObject m_driller;

    private void Start()
    {
        m_driller = GameObject.Find("Driller");
    }

    private void FixedUpdate()
    {
        Vector3 dirToDriller = (m_driller.transform.position - transform.position).normalized;
        dirToDriller.Scale(new Vector3(1.0f, 0.5f, 1.0f));

        Pupil.transform.localPosition = dirToDriller;
    }
}
