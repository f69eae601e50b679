/*
 * Shows the deepest depth reached. On any new key press, once more than a second has passed since
 * the scene loaded, it returns to the title screen.
 */
using System;
using Base;
using UnityEngine;

public class GameOverLogic : MonoBehaviour
{
    public TextMesh resultsText;

    private void Start()
    {
        resultsText.text = String.Format("You reached {0:0.00}m!", ScoreTrack.DepthScore);
    }

    private void Update()
    {
        if (Input.anyKeyDown && Time.timeSinceLevelLoad > 1.0f)
        {
            Application.LoadLevel("TitleScreen");
        }
    }
}
