/*
 * Trigger volume that marks each Entity entering it as in the dark, and clears the flag when it
 * leaves.
 */
using UnityEngine;

public class DarkZone : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D collider) 
    {
        Entity entity = collider.gameObject.GetComponent<Entity>();

        if (entity != null)
        {
            entity.SetInDark();
        }
	}

    void OnTriggerExit2D(Collider2D collider) 
    {
        Entity entity = collider.gameObject.GetComponent<Entity>();

        if (entity != null)
        {
            entity.SetOutDark();
        }
    }
}
