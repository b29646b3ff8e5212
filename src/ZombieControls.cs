/*
 * Turns a human into a zombie on its first Update: Init scales its stats by the outfit bonuses,
 * moves it to the Zombie layer, removes HumanControls and swaps its art. Each frame after that it
 * patrols, turning at walls, and its attack grows with the number of other zombies nearby. When
 * health reaches 0 it plays the death sound, is moved away and is destroyed a second later.
 */
using UnityEngine;

public class ZombieControls : MonoBehaviour
{
	[SerializeField]
	enum ZombieState
	{
		Patrol,
		Dead
	}
	private ZombieState state;

	private Entity entity;
	private float damage;
	private bool start;
	private Follow MyFollow;
	public GameObject ZombieTrigger;

	void Init()
	{
		state = ZombieState.Patrol;

		entity = GetComponent<Entity>();
		// A bonus of 1 doubles each base value; for example health 60 becomes 120.
		entity.MaxHealth = 60 + 60 * Game.Instance.CurOutfit.ZombieHealthBonus;
		entity.Attack = 10 + 10 * Game.Instance.CurOutfit.ZombieDamageBonus;
		entity.Speed = 2 + 2 * Game.Instance.CurOutfit.ZombieSpeedBonus;
		entity.Health = entity.MaxHealth;
		gameObject.layer = LayerMask.NameToLayer("Zombie");
		
		//Destroy everything we no longer need in order to save memory
		Destroy(GetComponent<HumanControls>());
		
		SoundMgr.Instance.PlaySFX(SoundID.Brains);

		Animator anim = entity.Art.GetComponent<Animator>();
		anim.SetBool("Zombie", true);
		GetComponent<HumanSprites>().SetZombie();
		
		if (entity.uiHealthBar != null) {
				entity.uiHealthBar.EnterArrows.SetActive(false);
			}
		// The base attack is cached because Update overwrites entity.Attack every frame with the
		// powered-up value.
		damage = entity.Attack;
	}

	int PowerUp()
	{
		int zombieLayer = LayerMask.NameToLayer("Zombie");

		int n = 0;
		for (int i = 0; i < Game.Instance.Humans.Length; i++) {
			if (Game.Instance.Humans[i] == null) continue;
			if (Game.Instance.Humans[i] == gameObject) continue; 							// Make sure you're not checking this zombie
			if (Game.Instance.Humans[i].layer != zombieLayer) continue; 					// Only count zombies 
			float sqrMag = (Game.Instance.Humans[i].transform.position - transform.position).sqrMagnitude;
			// Squared distance is compared with 1, so the counted area is a circle of radius 1
			// unit.
			if (sqrMag < 1f) 															// Size of box around your zombie
			{
				n++; 																	// This zombie counts!			
			}
		}
		return n;
	}

	void Update () {
		if(start == false)
		{
			Init();
			start = true;
		}

		//Follow script sorting stuff
		if(entity != null && entity.HealthBar != null && MyFollow == null)
		{
			MyFollow = entity.HealthBar.GetComponent<Follow>();
			MyFollow.offset.y = 105;
		}
		
		entity.Move = Vector2.zero;

		if (entity.Health <= 0) {
				// The death is handled only once: the first frame at zero health runs the Dead
				// case, and later frames return here.
				if (state == ZombieState.Dead) return;
				state = ZombieState.Dead;
			}else{
				int power = PowerUp();
				if (entity.uiHealthBar != null)
					entity.uiHealthBar.PowerLevel = power;
				// Each nearby zombie adds half the base attack; base 10 with two neighbours gives
				// 10 + 5 * 2 = 20.
				entity.Attack = damage + (damage * .5f) * power;
			}
		
		switch (state) {
		case (ZombieState.Patrol):
			Vector2 p = transform.position;
			// Checks just ahead at mid-height against the default layer only, and turns around on
			// a hit.
			if(Physics2D.Raycast(p + Vector2.up * 0.35f, entity.Facing, 0.52f, Game.DefaultMask))
			{
				entity.Facing.x *= -1;
			}

			entity.Move.x = entity.Facing.x;
			break;
		case (ZombieState.Dead):
			SoundMgr.Instance.PlaySFX(SoundID.Die);
			gameObject.layer = LayerMask.NameToLayer("Dead");
			gameObject.transform.position = new Vector3(1000, 1000, 1000);
			Destroy(gameObject, 1.0f);
			break;
		}
	}
}
