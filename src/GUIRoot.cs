/*
 * Pins the GUI to the camera's top-left corner and scales it with the camera size. It also darkens
 * the fader up to 70% black as the level-up transition rises.
 */
using UnityEngine;

public class GUIRoot : MonoBehaviour
{
    private MainGameLogic m_mainGameLogic;
    private SpriteRenderer m_fader;
    private CameraFollow m_cameraFollow;

	private void Start ()
    {
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
        m_fader = transform.FindChild("Fader").GetComponent<SpriteRenderer>();
        m_cameraFollow = Camera.main.GetComponent<CameraFollow>();
	}
	
	private void LateUpdate ()
    {
        Vector2 pos = new Vector2(0, Screen.height);
        // The screen point (0, height) is the top-left corner of the view.
        transform.position = (Vector2)Camera.main.ScreenToWorldPoint(pos);
        // At orthographic size 8 the scale is exactly 1.
        transform.localScale = Vector3.one * (Camera.main.orthographicSize / 8.0f);

        m_fader.color = Color.Lerp(new Color(0,0,0,0), new Color(0, 0, 0, 0.7f), m_mainGameLogic.TransitionParam);
	}
}
