/*
 * Disables this object's collider while ParentEntity moves upward, and re-enables it once the
 * entity stops rising or falls.
 */
using UnityEngine;

public class JumpCollider : MonoBehaviour {

    public Entity ParentEntity;

    void Update() {
        if (ParentEntity.GetComponent<Rigidbody2D>().velocity.y > 0)
            this.GetComponent<Collider2D>().enabled = false;
        else
            this.GetComponent<Collider2D>().enabled = true;
    }

}
