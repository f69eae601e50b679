/*
 * Component holding a pair of double coordinates; its Start and Update do nothing.
 */
using UnityEngine;

public class GlobalWorldCoordinates : MonoBehaviour
{
    public double X;
    public double Y;

	private void Start ()
    {
	    
	}
	
	private void Update ()
    {
		
	}
}
