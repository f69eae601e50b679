using System.Collections.Generic;
using UnityEngine;

public class AnimatedSprite : MonoBehaviour
{
    public List<Sprite> Frames;
    private int m_currentFrame;
    private SpriteRenderer m_spriteRenderer;
    /// <summary>
    /// Must be above zero, or the while loop in Update never ends.
    /// </summary>
    public float TimeBetwenFrames = 0.05f; //time to wait between frame advance, in seconds (example: set to 0.05 for 20fps (1 divided by 0.05 = 20))
    private float m_time;

	private void Start ()
	{
	    m_spriteRenderer = GetComponent<SpriteRenderer>();
	    m_currentFrame = 0;   //the frame will start at 0, the first image in the array
        SetFrame(0); //set the first frame on the sprite
	}

    // Sets which frame to show based on an input number, for manual 'jump to frame'
    private void SetFrame(int _frame)
    {
        // Frames must hold at least one sprite, or this index throws.
        m_spriteRenderer.sprite = Frames[_frame]; //change the sprite image to the selected sprite image
    }

    //advance the frame when the timer expires
    private void Update()
    {
        //increase the timer
        m_time += Time.deltaTime;
        
        //when the timer elapses, switch to the net sprite in the array...
        while (m_time > TimeBetwenFrames)
        {
            AdvanceFrame(); //advance the frame
            m_time -= TimeBetwenFrames; //subtract the time elapsed from our counter so we can track how much time has elapsed past our set interval
        }
    }

    //advnces the counter and moves to the NEXT frame
    private void AdvanceFrame()
    {
        //progress the counter forward
        m_currentFrame++;

        //if the counter is above the total frames, jump to frame zero (the very first image in the frames array)
        if (m_currentFrame >= Frames.Count)
        {
            m_currentFrame = 0;
        }

        SetFrame(m_currentFrame); //set the frame based on the 'm_currentFrame' variable that was changed a few lines above
    }
}
