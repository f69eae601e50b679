using UnityEngine;

/// <summary>
/// A block of rock that the drill and the laser wear down; when it breaks it pays its ore, if it
/// holds any, to the driller.
/// </summary>
public class Tile : MonoBehaviour
{
    public float Health = 1.0f;
    public int Ore;
    public GameObject DebrisPrefab;
    private DrillerControl m_driller;
    private bool m_broken;

    private void Start()
    {
        m_driller = GameObject.Find("Driller").GetComponent<DrillerControl>();
    }

    public void Damage(float _amount)
    {
        Health -= _amount;
        // The tile is only destroyed at the end of the frame, so later hits in the same frame must
        // not pay its ore again.
        if (Health > 0.0f || m_broken)
        {
            return;
        }
        m_broken = true;

        if (Ore > 0)
        {
            m_driller.AddOre(Ore);
            m_driller.audio.PlayOneShot(m_driller.CollectOreSound);
        }
        Destroy(gameObject);
    }

    public void CreateDebris(Vector2 _point, float _scale)
    {
        GameObject debris = Instantiate(DebrisPrefab, _point, Quaternion.identity) as GameObject;
        debris.transform.localScale = Vector3.one * _scale;
    }

    private void OnCollisionStay2D(Collision2D _collision)
    {
        DrillLogic drill = _collision.collider.GetComponent<DrillLogic>();
        if (drill == null)
        {
            return;
        }

        // Drill damage is per second, so a default drill cuts a tile of health 1 in one second.
        Damage(drill.Damage * Time.fixedDeltaTime);
        // The drill mutes itself every physics step; it sounds only while it is cutting.
        drill.audio.mute = false;
    }
}
