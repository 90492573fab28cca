using UnityEngine;
public class TestAnim : MonoBehaviour
{
	public Animation ani;
	
	[Range(0,1)]
	public float time = 0.3f;

	// Use this for initialization
	void Start ()
	{
		ani = GetComponent<Animation>();

		// Holds walk04 at the normalized time every frame, so changing time in the Inspector
		// scrubs the clip.
		ani.SetNormalizedTime("walk04", time);
	}
	
	// Update is called once per frame
	void Update () {
		ani.SetNormalizedTime("walk04", time);
	}
}
