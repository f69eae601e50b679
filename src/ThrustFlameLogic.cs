using UnityEngine;

/// <summary>
/// An engine flame that drifts away from its engine and vanishes when its life runs out.
/// </summary>
public class ThrustFlameLogic : MonoBehaviour
{
    private Vector2 m_velocity;
    private float m_life;

    /// <summary>
    /// The engine sets the flame's scale itself, after this.
    /// </summary>
    public void Initialise(Vector2 _direction, float _life)
    {
        m_velocity = _direction;
        m_life = _life;
    }

    private void FixedUpdate()
    {
        transform.position += (Vector3)m_velocity * Time.fixedDeltaTime;

        m_life -= Time.fixedDeltaTime;
        if (m_life <= 0)
        {
            Destroy(gameObject);
        }
    }
}
