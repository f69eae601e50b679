/*
 * Descends at a speed that grows each physics step up to MaxSpeed. It flashes red when hit. After
 * each frame it is kept horizontally on the camera and never more than three units below the
 * camera centre. All movement and fading stop while the game is paused.
 */
using UnityEngine;

public class DevourererLogic : MonoBehaviour
{
    private MainGameLogic m_mainGameLogic;
    public SpriteRenderer Fore;
    public SpriteRenderer Back;
    public float BurnAmount;
    public float Speed = 1.0f;
    public float MaxSpeed = 2.5f;
    public float SpeedUpRate = 0.01f;

    private void Start()
    {
        m_mainGameLogic = GameObject.Find("MainGameLogic").GetComponent<MainGameLogic>();
    }

    private void FixedUpdate()
    {
        if (m_mainGameLogic.PauseMainGame)
        {
            return;
        }

        // SpeedUpRate is added per step without time scaling, so at 50 steps per second the
        // default 0.01 takes the speed from 1 to 2.5 in 3 seconds.
        Speed += SpeedUpRate;
        Speed = Mathf.Clamp(Speed, 0, MaxSpeed);

        transform.position += Vector3.down * Speed * Time.fixedDeltaTime;

        if (BurnAmount > 0.0f)
        {
            // A full burn from a hit fades at 2 per second, so it lasts half a second.
            BurnAmount = Mathf.Clamp01(BurnAmount - Time.fixedDeltaTime * 2.0f);
        }

        Fore.color = Back.color = Color.Lerp(Color.white, Color.red, BurnAmount);
    }

    private void LateUpdate()
    {
        Vector3 target = Camera.main.transform.position;
        // Mathf.Max lets it move up freely but never sit lower than three units below the camera
        // centre.
        float y = Mathf.Max(target.y - 3.0f, transform.position.y);
        transform.position = new Vector3(Camera.main.transform.position.x, y);
    }

    public void Hit()
    {
        BurnAmount = 1.0f;
        // Each call pushes it back up 0.02 units and resets the burn to full.
        transform.position += Vector3.up * 0.02f;
    }
}
