/*
 * Turns GatherInput state into the movement vector of the player's Entity. Start scales the
 * entity's stats by the worn outfit's bonuses and refills health, while Update handles death,
 * jumping and ramped left-right movement.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Entity))]
public class PlayerControls : MonoBehaviour
{
	private Entity entity;
	public GameObject CurrentHUD;
	private bool isJumping;
    private Follow MyFollow;
    private bool isAlive = true;
    private float rate = 4.0f;

    // Use this for initialization
    void Start ()
	{
		entity = GetComponent<Entity> ();

        // Bonuses are fractions added on top: MaxHealth 100 with a bonus of 0.25 becomes 125, and
        // Health is then set to that new maximum.
        entity.MaxHealth += entity.MaxHealth * Game.Instance.CurOutfit.DemonHealthBonus;
        entity.Attack += entity.Attack * Game.Instance.CurOutfit.DemonDamageBonus;

        entity.Speed += entity.Speed * Game.Instance.CurOutfit.DemonSpeedBonus;
        
        entity.Health = entity.MaxHealth;
	}

	// Update is called once per frame
	void Update ()
	{
        // make the health bar follow
        if (entity != null && entity.HealthBar != null && MyFollow == null)
        {
            MyFollow = entity.HealthBar.GetComponent<Follow>();
            MyFollow.offset.y = 80.0f;
        }
		
        // should not be able to move until we get rid of the dead layer
		if (entity.Health <= 0.0f)
        {
            // Sound when we die
            if (isAlive)
            {
                SoundMgr.Instance.PlaySFX(SoundID.DemonDie);
                isAlive = false;
            }

            entity.Move = Vector2.zero;
			gameObject.layer = LayerMask.NameToLayer ("Dead");
		}
        else
        {
			if (entity.onGround)
            {
				isJumping = false;
			}
			// While jump is held the horizontal branch is skipped, so x keeps its last value. y is
			// set to 1 only on the grounded frame that starts the jump.
			if (GatherInput.Jump)
            {
				if (!isJumping && entity.onGround)
                {
					isJumping = true;
					entity.Move.y = 1;
				}
			}
			else
            {
				entity.Move.y = 0;
				if (GatherInput.LeftDown)
                {
                    // At rate 4, x ramps from 0 to the clamp limit of 1 in 0.25 s. Holding both
                    // directions cancels out, and releasing both stops at once.
                    entity.Move.x -= Time.deltaTime * rate;
				}
				if (GatherInput.RightDown)
                {
					entity.Move.x += Time.deltaTime * rate;
				}
                
				if (!GatherInput.LeftDown && !GatherInput.RightDown)
                {
					entity.Move = Vector2.zero;
				}

                entity.Move.x = Mathf.Clamp(entity.Move.x, -1.0f, 1.0f);
			}
		}
	}
}
