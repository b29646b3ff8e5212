/*
 * Lets the player take over this zombie. While the player stands in the trigger and no other
 * trigger holds CurrentHUD, it claims the HUD and shows the zombie prompt. A button press disables
 * the player's controls, moves the player away, adds ZombiePlayerControls to the parent and
 * destroys this trigger.
 */
using UnityEngine;

public class ZombieTrigger : MonoBehaviour {
		private bool isActive;
	
		void OnTriggerStay2D(Collider2D collider) {
			if (collider.gameObject.tag == "TagPlayer")
				{
					if(collider.gameObject.GetComponent<Entity>().Health <= 0)
						{
							isActive = false;
							return;
						}

					PlayerControls p = collider.GetComponent<PlayerControls>();
					if (p.CurrentHUD != null && p.CurrentHUD != gameObject) {
							isActive = false;
						} else {
							p.CurrentHUD = gameObject;
							isActive = true;
							Game.Instance.LeftActionImage.sprite = Game.Instance.EnterZombie;
							Game.Instance.RightActionImage.sprite = Game.Instance.EnterZombie;
							Game.Instance.ActionMenu.SetActive(true);
						}
					
				}
		}
		
		void Update () {
			if (isActive && GatherInput.ButtonDown) {
				Game.Instance.Player.GetComponent<PlayerControls>().enabled = false;
				Game.Instance.Player.transform.position = new Vector3(1000,1000,1000);
				transform.parent.gameObject.AddComponent<ZombiePlayerControls>();
					Destroy(this.gameObject);
				}
		
		}

		void OnTriggerExit2D(Collider2D collider) {
			if (collider.gameObject.tag == "TagPlayer")
				{
					isActive = false;
					PlayerControls p = collider.GetComponent<PlayerControls>();
					// Only the HUD's owner releases it, so leaving this zombie never hides another
					// trigger's prompt.
					if (p.CurrentHUD != null && p.CurrentHUD == gameObject) {
							Game.Instance.ActionMenu.SetActive(false);
							p.CurrentHUD = null;
						}
				}
			
			}
}
