/*
 * When the component is disabled, it also deactivates its own GameObject.
 */
using UnityEngine;

public class SkillEftHideOnDisappear : MonoBehaviour
{
	public void OnEnable()
    {

	}

	public void OnDisable()
    {
		gameObject.SetActive (false);
	}
}
