/*
 * On any trigger contact, sends PickUpTreasure to the active window, plays a laugh and destroys
 * itself.
 */
using UnityEngine;

public class TreasureTrigger : MonoBehaviour
{
	void OnTriggerEnter2D(Collider2D c)
	{
		MenuMgr.GetActiveWindow().SendMessage("PickUpTreasure");
		enabled = false;
		SoundMgr.Instance.PlaySFX(SoundID.DemonLaugh);
		Destroy(gameObject);
	}
}
