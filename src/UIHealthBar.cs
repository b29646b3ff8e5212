/*
 * Holds the health bar images and three entry arrows. TurnOnArrows starts the EnterArrow animation
 * only if the arrows are hidden, and Update copies the ArrowAlpha fields into the arrow images'
 * alpha each frame the arrows are shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHealthBar : MonoBehaviour {
		public Image HealthBar;
		public Image Fill;
		public GameObject EnterArrows;
		public float PowerLevel;
	
		public float ArrowAlpha0;
		public float ArrowAlpha1;
		public float ArrowAlpha2;
		public Image Arrow0;
		public Image Arrow1;
		public Image Arrow2;

		void Start () {
			EnterArrows.SetActive(false);
		}
		
		public void TurnOnArrows () {
			if (!EnterArrows.activeSelf) {
				EnterArrows.SetActive(true);
				// Rewinding first makes the clip start from its first frame.
				GetComponent<Animation>().Rewind("EnterArrow");
				GetComponent<Animation>().Play("EnterArrow");
			}
		}
		
		void Update () {
			if (EnterArrows.activeSelf)
				{
					Color c = Arrow0.color;
					c.a = ArrowAlpha0;
					Arrow0.color = c;
					c = Arrow1.color;
					c.a = ArrowAlpha1;
					Arrow1.color = c;
					c = Arrow2.color;
					c.a = ArrowAlpha2;
					Arrow2.color = c;
				}
		}
}
