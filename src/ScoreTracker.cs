/*
 * Empty component; its Start and Update do nothing.
 */
using Base;
using UnityEngine;

public class ScoreTracker : MonoBehaviour
{
	private void Start ()
    {
    }

    private void Update()
    {
        
    }
}
