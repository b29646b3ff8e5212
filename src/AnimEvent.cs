/*
 * Resolves a shot for the entity this object sits under: it plays a shot sound, casts a line along
 * the shooter's facing, and damages and pushes the first entity the line strikes. Shoot takes no
 * arguments and is not called from within this class.
 */
using UnityEngine;

public class AnimEvent : MonoBehaviour 
{
    public float Damage;
    public float ImpactForce;

	void Shoot()
    {
        Entity shooter = Game.FindInParents<Entity>(gameObject);

        Entity target = Game.Instance.FindTarget(shooter);

        // The sound plays before the target check, so a shot with no target is still heard.
        SoundMgr.Instance.PlaySFX(SoundID.Shoot);

        if (target == null)
            return;
        
        RaycastHit2D hit;

        float y = Game.Instance.GetMidPoint(shooter.gameObject, target.gameObject);

        // The cast starts at the shooter's x but at a y taken from both objects, and runs 100
        // units along Facing.
        Vector2 from = new Vector2(shooter.transform.position.x, y);
        Vector2 to = from + shooter.Facing * 100.0f;

        Debug.DrawLine(from, to, Color.red);

        hit = Physics2D.Linecast(from, to, Game.ZombieMask | Game.PlayerMask | Game.DefaultMask );

        Entity hitEntity  = null;
        if (hit.collider != null)
        {
            hitEntity = hit.collider.GetComponent<Entity>();
        }

        if (hitEntity != null)
        {
            float damage = Damage;

            // Hits on the Zombie layer take a fifth of Damage: with Damage 10, 2 is dealt.
            if (hitEntity.gameObject.layer == LayerMask.NameToLayer("Zombie"))
            {
                damage *= 0.2f;
            }

            hitEntity.DoDamage(shooter, damage);
            SoundMgr.Instance.PlaySFX(SoundID.Hit);

            Vector2 impactForce = shooter.Facing * ImpactForce;

            // Applying the force at the hit point rather than the centre can also turn the struck
            // body.
            hitEntity.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(impactForce, hit.point);
        } 

        return;
    }
}
