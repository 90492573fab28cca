using UnityEngine;

public class Rotate : MonoBehaviour
{
	private Vector3 angle;
	// Use this for initialization
	void Start ()
	{		
		angle = transform.eulerAngles;		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Turns 100 degrees per second about Y. At 60 fps that is about 1.67 degrees per frame, a
		// full turn in 3.6 s.
		angle.y += Time.deltaTime * 100;
		transform.eulerAngles = angle;
	}
}
