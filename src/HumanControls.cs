using UnityEngine;

/// <summary>
/// A human guard: it stands and watches the side it faces. With a target in sight it is alert and
/// shoots every ShootDelay seconds; when its health reaches 0 it rises as a zombie.
/// </summary>
[RequireComponent(typeof(Entity))]
public class HumanControls : MonoBehaviour
{
    public float ShootDelay = 1.0f;

    private Entity entity;
    private Animator anim;
    private float shootTimer;
    private bool isRising;

    void Start()
    {
        entity = GetComponent<Entity>();
        anim = entity.Art.GetComponent<Animator>();
    }

    void Update()
    {
        entity.Move = Vector2.zero;

        if (entity.Health <= 0.0f)
        {
            // ZombieControls.Init removes this component, so it is added only once.
            if (!isRising)
            {
                isRising = true;
                gameObject.AddComponent<ZombieControls>();
            }
            return;
        }

        if (Game.Instance.FindTarget(entity) == null)
        {
            gameObject.layer = LayerMask.NameToLayer("Human");
            shootTimer = 0.0f;
            return;
        }

        gameObject.layer = LayerMask.NameToLayer("AlertHuman");

        // The Shoot trigger reaches AnimEvent.Shoot on the Art, which fires the shot.
        shootTimer += Time.deltaTime;
        if (shootTimer >= ShootDelay)
        {
            shootTimer = 0.0f;
            anim.SetTrigger("Shoot");
        }
    }
}
