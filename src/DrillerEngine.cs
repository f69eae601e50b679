/*
 * While the up or down keys are held, applies thrust to the parent driller's rigidbody at the
 * engine's position. It spawns flame effects and adds 0.01 heat per physics step for each
 * direction held. The parent must carry DrillerControl and a Rigidbody2D. DrillerControl counts
 * these engine components to set its turning rate.
 */
using UnityEngine;

public class DrillerEngine : MonoBehaviour
{
    public ThrustFlameLogic ThrustPrefab;
    private GameObject m_parentDriller;
    private DrillerControl m_driller;
    private MainGameLogic m_mainGameLogic;

    private void Start()
    {
        m_parentDriller = transform.parent.gameObject;
        m_driller = m_parentDriller.GetComponent<DrillerControl>();
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
    }

    private void FixedUpdate()
    {
        if (m_mainGameLogic.PauseMainGame)
        {
            return;
        }
        // At a 0.02 s step this is 40 units of force per step, along the engine's facing.
        Vector3 drillUp = transform.up * 2000.0f * Time.fixedDeltaTime;
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // Applying force at the engine rather than at the centre lets off-centre engines add
            // torque as well.
            m_parentDriller.rigidbody2D.AddForceAtPosition(drillUp, transform.position);
            // One full-size flame appears half a unit behind the engine, moving backward.
            CreateThrust(transform.position + transform.up * -0.5f, transform.up * -4.0f, 1.0f);
            m_driller.CurrentHeat += 0.01f;
        }

        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            m_parentDriller.rigidbody2D.AddForceAtPosition(-drillUp, transform.position);
            // Reverse thrust spawns two half-size flames 0.4 units to either side, moving forward.
            CreateThrust(transform.position + transform.up * 0.2f + transform.right * 0.4f, transform.up * 3.0f, 0.5f);
            CreateThrust(transform.position + transform.up * 0.2f - transform.right * 0.4f, transform.up * 3.0f, 0.5f);
            m_driller.CurrentHeat += 0.01f;
        }
    }

    private void CreateThrust(Vector3 _position, Vector2 _direction, float _scale)
    {
        // A random roll varies each flame, which is then given its velocity and 0.2 through
        // Initialise.
        Quaternion thrustAngle = Quaternion.Euler(0, 0, Random.Range(-180.0f, 180.0f));
        GameObject thrust = Instantiate(ThrustPrefab.gameObject, _position, thrustAngle) as GameObject;
        thrust.GetComponent<ThrustFlameLogic>().Initialise(_direction, 0.2f);
        thrust.transform.localScale = Vector2.one * _scale;
    }
}
