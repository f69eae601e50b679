/*
 * Builds the drill tip's triangular edge collider, keeps its sound muted each physics step, and
 * resets its local rotation to the starting value every frame.
 */
using UnityEngine;

public class DrillLogic : MonoBehaviour
{
    private EdgeCollider2D m_edgeCollider;
    private Quaternion m_initialOrientation;
    public float Damage = 1.0f;

	private void Start ()
	{
        m_initialOrientation = transform.localRotation;
        m_edgeCollider = GetComponent<EdgeCollider2D>();
        // Four points close the triangle by repeating the first corner, with the point at (0,
        // -0.5) facing down.
        m_edgeCollider.points = new Vector2[]{
            new Vector2(-0.5f, 0.5f),
            new Vector2(0.0f, -0.5f),
            new Vector2(0.5f, 0.5f),
            new Vector2(-0.5f, 0.5f),
        };
	}

    private void FixedUpdate()
    {
        audio.mute = true;
    }

    private void Update()
    {
        transform.localRotation = m_initialOrientation;
    }

}
