/*
 * Pairs two portals: at Start each Tube finds its partner's Tube on Dest and drives that partner's
 * animation flag too. While the player stands in the trigger and no HUD is claimed, the portal
 * prompt shows; a button press in Update moves the player to Dest and starts a five-second
 * cooldown on both ends, during which the graphics are hidden and entry is ignored.
 */
using UnityEngine;


public class Tube : MonoBehaviour {
		public Transform Dest;
		private bool isActive;
		public bool isAnimating;
		public GameObject[] PortalGraphics = new GameObject[4];
		public float deactiveTimer;
		private Tube exit;

		void Start () {
			exit = Dest.GetComponent<Tube> ();
		}	


		void OnTriggerStay2D(Collider2D collider) {
			if (deactiveTimer > 0) {		// 5 second wait to prevent teleporting
				return;
			}

			if (collider.gameObject.tag == "TagPlayer")
				{
					if(collider.gameObject.GetComponent<Entity>().Health <= 0)
						{
							isActive = false;
							isAnimating = false;
							exit.isAnimating = false;
							return;
						}

					PlayerControls p = collider.GetComponent<PlayerControls>();
					// Another trigger owns the HUD, so the portal stays idle instead of competing
					// with it for the action menu.
					if (p.CurrentHUD != null)
						{
							isActive = false;
							isAnimating = false;
							exit.isAnimating = false;							
						}

					else if (p.CurrentHUD == null 
						&& exit.deactiveTimer <= 0)
						{
							// The exit must also be off cooldown, because a teleport sets both
							// timers together.
							isAnimating = true;
							isActive = true;
							exit.isAnimating = true;
							Game.Instance.LeftActionImage.sprite = Game.Instance.EnterPortal;
							Game.Instance.RightActionImage.sprite = Game.Instance.EnterPortal;	
							Game.Instance.ActionMenu.SetActive(true);
						}
					
				}
		}
		
		void Update () {
			if (deactiveTimer > 0) {
				isActive = false;
				isAnimating = false;
				exit.isAnimating = false;
				deactiveTimer -= Time.deltaTime;
				PortalGraphics[0].SetActive(false);
				PortalGraphics[1].SetActive(false);
				PortalGraphics[2].SetActive(false);
				PortalGraphics[3].SetActive(false);
				return;
			}else if (deactiveTimer < 0) {
				deactiveTimer = 0;
				GameObject.Instantiate(Game.Instance.PortalSystemPrefab, transform.position + Vector3.up, Quaternion.identity);
			}

			PortalGraphics[0].transform.Rotate(Vector3.forward * Time.deltaTime * 40);
			PortalGraphics[1].transform.Rotate(Vector3.forward * Time.deltaTime * -80);
			PortalGraphics[2].transform.Rotate(Vector3.forward * Time.deltaTime * -70);
			PortalGraphics[3].transform.Rotate(Vector3.forward * Time.deltaTime * 80);

			// Two of the four rings show at a time: 2 and 3 while a player can teleport, 0 and 1
			// otherwise.
			if (isAnimating) {
					PortalGraphics[0].SetActive(false);
					PortalGraphics[1].SetActive(false);
					PortalGraphics[2].SetActive(true);
					PortalGraphics[3].SetActive(true);
				}else {
					PortalGraphics[0].SetActive(true);
					PortalGraphics[1].SetActive(true);
					PortalGraphics[2].SetActive(false);
					PortalGraphics[3].SetActive(false);
				}

			if (isActive && GatherInput.ButtonDown)
				{
					GameObject.Instantiate(Game.Instance.PortalSystemPrefab, transform.position + Vector3.up, Quaternion.identity);
					GameObject.Instantiate(Game.Instance.PortalSystemPrefab, Dest.position + Vector3.up, Quaternion.identity);
					SoundMgr.Instance.PlaySFX(SoundID.Teleport);
					Game.Instance.Player.transform.position = Dest.position;
					deactiveTimer = 5;
					// Both ends get the cooldown, so the arrival portal ignores the player now
					// standing at Dest.
					exit.deactiveTimer = 5;
				}
			}
		
		void OnTriggerExit2D(Collider2D collider) {
			if (collider.gameObject.tag == "TagPlayer")
				{
					//stop animate
					isActive = false;
					isAnimating = false;
					exit.isAnimating = false;
					Game.Instance.ActionMenu.SetActive(false);
					
				}
			
			}
}
