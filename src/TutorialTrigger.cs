/*
 * Shows every object in TutorialObjects while a collider is inside the trigger and hides them when
 * any collider leaves.
 */
using UnityEngine;

public class TutorialTrigger : MonoBehaviour
{
	public GameObject[] TutorialObjects;

	void OnTriggerEnter2D(Collider2D c)
	{
		foreach(GameObject go in TutorialObjects)
		{
			go.SetActive(true);
		}
	}

	void OnTriggerExit2D(Collider2D c)
	{
		foreach(GameObject go in TutorialObjects)
		{
			go.SetActive(false);
		}
	}
}
