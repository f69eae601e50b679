/*
 * Short-lived fragment thrown with a random velocity and spin. It falls under its own gravity
 * until its lifetime of 0.5 to 1 second runs out.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
    private Vector2 m_velocity;
    private float m_life;

    private void Start()
    {
        m_velocity = new Vector2(Random.Range(-5.0f, 5.0f), Random.Range(-5.0f, 5.0f));
        m_life = 0.5f + Random.Range(0.0f, 0.5f);
        transform.Rotate(0, 0, Random.Range(-180.0f, 180.0f));
    }

    private void FixedUpdate()
    {
        // Gravity
        m_velocity += -9.0f * Vector2.up * Time.fixedDeltaTime;

        // The position is moved directly rather than through a physics body.
        transform.position += (Vector3)m_velocity * Time.fixedDeltaTime;

        m_life -= Time.fixedDeltaTime;
        if (m_life <= 0)
        {
            Destroy(gameObject);
        }
    }
}
