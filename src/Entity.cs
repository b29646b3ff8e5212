/*
 * Core behaviour for anything with health. It creates an on-screen health bar, moves and jumps
 * from Move in FixedUpdate, counts down stun and turns the art toward Facing in Update, and turns
 * contact between two entities into damage and knockback. Other code steers it by writing Move and
 * reads Health, isDead and inDark. DoDamage lowers Health and fires the death animation. onGround
 * is cleared in LateUpdate and set again from collision-stay reports.
 */
using UnityEngine;

public class Entity : MonoBehaviour 
{
	public float Speed;
    public Vector2 Facing = Vector2.right;
    public Vector2 Move;
    public float jumpDuration = 0.1f;
    public float jumpVelocity = 6.0f;
    public float ImpactForce;

    public float MaxHealth;

    public float Attack;
    
    public float Health;

    public Entity Attacker;

    public GameObject HealthBar;
    public GameObject Art;

    public bool inDark;
    public bool isMenu;

    /// <summary>
    /// Seconds left stunned. Update counts it down below zero, and FixedUpdate ignores Move while
    /// it is positive.
    /// </summary>
    public float stunTime;

    public SpriteRenderer[] sprites;

    public bool onGround;

    public bool isDead;

    public bool isStarted;

    float jumpTime;

    Animator anim;

    public UIHealthBar uiHealthBar;

    static float HitStunTime = 1.2f;

    // Use this for initialization
    void Start ()
    {
        anim = GetComponentInChildren<Animator>();       

        Health = MaxHealth;

        // Menu entities, and scenes without a HealthBarPanel, get no bar.
        if (Game.Instance.HealthBarPanel != null && !isMenu)
        {
            GameObject healthBar = (GameObject)Instantiate(Game.Instance.HealthBarPrefab);
            healthBar.transform.SetParent(Game.Instance.HealthBarPanel.transform);
            healthBar.transform.localScale = Vector3.one;

            if (healthBar != null)
            {
                HealthBar = healthBar;
                healthBar.GetComponent<Follow>().target = this.transform;
                uiHealthBar = healthBar.GetComponent<UIHealthBar>();
            }
        }

        sprites = Art.GetComponentsInChildren<SpriteRenderer>();


       // An entity placed already dead starts at zero health in its death animation.
       if (isDead)
        {
            Health = 0;
            anim.SetTrigger("Death");
        }

       isStarted = true;
    }

    public void SetInDark()
    {
        if (!inDark)
        {
            inDark = true;
        }
    }

    public void SetOutDark()
    {
        if (inDark)
        {
            inDark = false;
        }
    }

    void FixedUpdate ()
    {
        if (stunTime > 0 )
        {
            return;
        }

        // Move is applied only while horizontal velocity is near zero, so a knocked-back entity
        // can't steer until it settles.
        if ( GetComponent<Rigidbody2D>().velocity.x < 0.01f   &&  GetComponent<Rigidbody2D>().velocity.x > -0.01f)
        {
            anim.SetFloat("Move", (Mathf.Abs(Move.x) * Speed) / 6.0f);

            // The step is halved while there is any vertical velocity. Example: Move.x 1, Speed 6
            // and a 0.02 step give 0.12 units grounded, 0.06 airborne.
            Vector3 moveAmount = (Vector3.right * Move.x) * ((GetComponent<Rigidbody2D>().velocity.y == 0) ? 1.0f :  0.5f ) * Speed * Time.fixedDeltaTime;

            // Holding up keeps setting upward velocity for jumpDuration seconds while the body is
            // not falling, so a longer hold jumps higher. jumpTime resets once up is released or
            // the body falls.
            if ( Move.y > 0 && GetComponent<Rigidbody2D>().velocity.y >= 0 )
            {
                if (jumpTime == 0)
                {
                    SoundMgr.Instance.PlaySFX(SoundID.Jump);
                }

                if (jumpTime < jumpDuration )
                {
                    GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, Move.y * jumpVelocity);
                }
                jumpTime += Time.fixedDeltaTime;
            } else
            {
                jumpTime = 0;
            }

            transform.Translate(moveAmount);

            if (Move.x > 0.0f)
            {
                Facing.x = 1;
            } else if (Move.x < 0.0f)
            {
                Facing.x = -1;
            }
        }

    }

    void Update()
    {
        stunTime -= Time.deltaTime;

        if (stunTime <= 0.0f)
        {
            anim.SetBool("Stunned", false);
        } else
        {
            anim.SetBool("Stunned", true);
        }

        if (Facing.x > 0.0f)
        {
            // Facing right turns the art 180 degrees about y; facing left or zero leaves it
            // unrotated.
            Art.transform.eulerAngles = new Vector3(0, 180, 0);
        } else
        {
            Art.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        if (HealthBar != null)
        {
            if (uiHealthBar == null)
            {
                uiHealthBar = HealthBar.GetComponent<UIHealthBar>();
            }
            // Example: Health 25 of MaxHealth 100 fills a quarter. Negative health clamps to
            // empty, which hides the bar.
            uiHealthBar.Fill.fillAmount = Mathf.Clamp(Health / MaxHealth, 0.0f, 1.0f);

            if (uiHealthBar.Fill.fillAmount == 0.0f ) // dead
            {
                uiHealthBar.HealthBar.enabled = false;
            } else
            {
                uiHealthBar.HealthBar.enabled = true;
            }
        }
    }

    public void DoDamage( Entity e, float d )
    {
        // Death fires only on the hit that takes Health from positive to zero or below, so later
        // hits on a corpse don't fire it again.
        if (Health > 0.0f && Health - d <= 0.0f)
        {
            stunTime = 0.0f;
            anim.SetBool("Stunned", false);
            anim.SetTrigger("Death");
        }

        Attacker = e;

        Health -= d;

        Instantiate( Game.Instance.BloodSystemPrefab, transform.position + Vector3.up, Quaternion.identity);
    }

    void LateUpdate()
    {
        onGround = false;
    }

    void OnCollisionStay2D(Collision2D c)
    {
        for (int a = 0; a < c.contacts.Length; a++)
        {
            // && binds tighter than ||, so a Default-layer contact counts as ground from any side,
            // and a Platform contact only when its normal points mostly up.
            if (c.contacts[a].collider.gameObject.layer == 0 ||
                c.contacts[a].collider.gameObject.layer == LayerMask.NameToLayer("Platform") && Vector2.Dot(c.contacts[a].normal, Vector2.up) > 0.5f)
            {
                onGround = true;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D c)
    {
        Entity e = c.gameObject.GetComponent<Entity>();

        if (e != null)
        {
            if (e.Health <= 0 )
            {
                return;
            }

            Vector2 dir = (Vector2)e.gameObject.transform.position - (Vector2)this.transform.position;

            // The normals are compared exactly: an exactly-up normal is a 1000-damage hit plus a
            // camera shake, and an exactly-down one does nothing. Slanted contacts fall through to
            // the facing test.
            if (c.contacts[0].normal == Vector2.up )
            {
                e.DoDamage(this, 1000);
                Game.Instance.ShakeCamera();
                return;
            } else if (c.contacts[0].normal == -Vector2.up)
            {
                return;
            }

            // Damage is dealt only if e lies ahead along Facing. If e also faces away, it takes
            // double damage and is stunned. Example: this at x 0 facing right and e at x 2 facing
            // right gives both dots positive.
            if (Vector2.Dot( dir , Facing ) > 0.0f )
            {
                float damage = Attack;

                if (Vector2.Dot(dir, e.Facing) > 0.0f)
                {
                    damage *= 2;
                    e.stunTime = HitStunTime;
                }

                e.DoDamage(this, damage);
            }

            SoundMgr.Instance.PlaySFX(SoundID.Hit);

            // Knockback is applied even when no damage was dealt, pushing e away from this entity
            // and upward.
            Vector2 knockback = (dir + Vector2.up).normalized * ImpactForce;

            e.onGround = false;

            e.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition( knockback, c.contacts[0].point , ForceMode2D.Impulse);
        }
    }
}
