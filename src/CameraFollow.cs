/*
 * Eases the camera toward the target plus an offset and sets the orthographic size from the screen
 * height, zooming in as TransitionParam rises.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform Target;
    public Vector2 Offset;
    public float TransitionParam;
    public float ZoomSize;

	private void Start ()
    {
        TransitionParam = 0.0f;
	}
	
	private void Update ()
    {
        Vector2 followPos = (Vector2)Target.position + Offset;
        // At 60 fps the blend is about 0.083 per frame, and the clamp stops long frames from
        // overshooting.
        float lerpPow = Mathf.Clamp01(Time.deltaTime * 5.0f);
        Vector2 lerpNewPos = Vector2.Lerp(transform.position, followPos, lerpPow);
        transform.position = (Vector3)lerpNewPos + Vector3.back * 5.0f;

        ZoomSize = Mathf.Lerp(4.0f, 5.0f, TransitionParam);
        // For a 640-pixel-high screen, the size is 640/16/4 = 10 at rest and 8 at full transition.
        camera.orthographicSize = Screen.height / 16.0f / ZoomSize;
    }
}
