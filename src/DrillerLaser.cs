/*
 * Turns the turret toward the mouse. While the left button is held, it casts a 10-unit beam from
 * the muzzle that damages the first Tile it meets and detonates lava rocks along the way. If the
 * beam's end reaches the devourer's height, the beam hurts it. Each firing step adds 0.1 heat to
 * the driller. The beam sprite, glows and sound are placed every step and switched off when not
 * firing, and nothing runs while the game is paused.
 */
using UnityEngine;

public class DrillerLaser : MonoBehaviour
{
    public GameObject m_laser;
    public SpriteRenderer HitGlow;
    public SpriteRenderer TurretGlow;
    private MainGameLogic m_mainGameLogic;
    private GameObject m_devourer;
    private DrillerControl m_driller;
    public float Damage = 0.01f;

	private void Start ()
    {
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        m_driller = GameObject.Find("Driller").GetComponent<DrillerControl>();
        m_devourer = GameObject.Find("Devourer");
	}

    private void FixedUpdate()
    {
        if (m_mainGameLogic.PauseMainGame)
        {
            return;
        }
        RotateTurretToMouse();
        UpdateLaser();
    }

    private void UpdateLaser()
    {
        TurretGlow.enabled = false;
        HitGlow.enabled = false;

        if (Input.GetMouseButton(0))
        {
            m_driller.CurrentHeat += 0.1f;

            // The beam starts half a unit out along the turret's right axis, which
            // RotateTurretToMouse points at the cursor.
            Vector3 start = transform.position + transform.right * 0.5f;
            Vector3 end = start + transform.right * 10.0f;

            TurretGlow.enabled = true;
            TurretGlow.transform.position = start;

            RaycastHit2D[] hits = Physics2D.LinecastAll(start, end);
            foreach (RaycastHit2D hit in hits)
            {
                Tile tile = hit.collider.GetComponent<Tile>();
                if (tile != null)
                {
                    end = hit.point;
                    tile.CreateDebris(hit.point, 0.5f);
                    tile.Damage(Damage);
                    // Stopping here leaves any hits beyond the first tile untouched.
                    break;
                }

                LavaRockLogic lava = hit.collider.GetComponent<LavaRockLogic>();
                if (lava != null)
                {
                    end = hit.point;
                    // There is no break after lava, so the beam continues. A tile further along
                    // still takes damage and moves the end point to itself.
                    lava.Explode();
                }
            }

            HitGlow.enabled = true;
            HitGlow.transform.position = end;
            m_laser.SetActive(true);
            // The beam sprite is centred between the ends and stretched along x to their distance,
            // and its thickness pulses between 0.3 and 0.7.
            m_laser.transform.position = (start + end) * 0.5f;
            m_laser.transform.localScale = new Vector3((start - end).magnitude, 0.5f + 0.2f * Mathf.Sin(Time.fixedTime*20.0f));

            // Only heights are compared, so any end point at or above the devourer's y counts,
            // including an unobstructed beam fired upward.
            if (end.y >= m_devourer.transform.position.y)
            {
                m_devourer.GetComponent<DevourererLogic>().Hit();
            }

            audio.mute = false;
        }
        else
        {
            audio.mute = true;
            m_laser.SetActive(false);
        }
    }

    private void RotateTurretToMouse()
    {
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Vector3 mouseWorldPos = Camera.main.ScreenToWorldPoint(mousePos);
        Vector3 turretToMouse = mouseWorldPos - transform.position;
        // Atan2 gives the world angle to the cursor; a cursor straight above the turret gives 90
        // degrees.
        float angle = Mathf.Atan2(turretToMouse.y, turretToMouse.x) * Mathf.Rad2Deg;
        float currentAngle = transform.rotation.eulerAngles.z;
        // LerpAngle takes the shorter way round, turning a tenth of the remaining angle per 0.02 s
        // step.
        float lerpAngle = Mathf.LerpAngle(currentAngle, angle, Mathf.Clamp01(Time.fixedDeltaTime * 5.0f));
        transform.rotation = Quaternion.Euler(0, 0, lerpAngle);
    }
}
