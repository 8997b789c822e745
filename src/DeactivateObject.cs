/*
 * Hides its object a fixed number of seconds after each enable.
 */
using UnityEngine;

public class DeactivateObject : MonoBehaviour
{
	public float time = 3f;

	void OnEnable()
	{
		Invoke("Deactivate", time);
	}

	void Deactivate()
	{
		gameObject.SetActive(false);
	}
}
