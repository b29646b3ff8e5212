/*
 * Drives a zombie the player has entered by turning GatherInput flags into the Entity's Move each
 * frame. Start removes the zombie's own ZombieControls and shows its player-zombie sprites. When
 * the zombie's health reaches 0, it hands control back once: it moves the player's body to the
 * zombie, stops it and re-enables its PlayerControls.
 */
using UnityEngine;

/// <summary>
/// Drives a zombie that the player has entered, as PlayerControls drives the player. When the
/// zombie dies the player's own body comes back at its place.
/// </summary>
[RequireComponent(typeof(Entity))]
public class ZombiePlayerControls : MonoBehaviour
{
    private Entity entity;
    private bool isJumping;
    private bool isAlive = true;
    /// <summary>
    /// Move.x changes by rate per second while a key is held. At 60 frames a second each frame adds
    /// about 0.067, so it reaches the clamp of 1 after a quarter second.
    /// </summary>
    private float rate = 4.0f;

    void Start()
    {
        entity = GetComponent<Entity>();
        Destroy(GetComponent<ZombieControls>());
        GetComponent<HumanSprites>().SetPlayerZombie();
    }

    void Update()
    {
        if (entity.Health <= 0.0f)
        {
            // The isAlive flag makes the handover run once, although Update keeps running on the
            // dead zombie.
            if (isAlive)
            {
                isAlive = false;
                entity.Move = Vector2.zero;
                gameObject.layer = LayerMask.NameToLayer("Dead");

                GameObject player = Game.Instance.Player;
                player.transform.position = transform.position;
                // The player's velocity is cleared so it does not keep moving from before it
                // entered the zombie.
                player.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                player.GetComponent<PlayerControls>().enabled = true;
            }
            return;
        }

        if (entity.onGround)
        {
            isJumping = false;
        }
        // While Jump is held, the left and right keys are not read and Move.x keeps its last
        // value.
        if (GatherInput.Jump)
        {
            // A jump starts only from the ground.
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
                entity.Move.x -= Time.deltaTime * rate;
            }
            if (GatherInput.RightDown)
            {
                entity.Move.x += Time.deltaTime * rate;
            }
            if (!GatherInput.LeftDown && !GatherInput.RightDown)
            {
                // Letting go of both keys stops the zombie at once; it does not slow down.
                entity.Move = Vector2.zero;
            }

            entity.Move.x = Mathf.Clamp(entity.Move.x, -1.0f, 1.0f);
        }
    }
}
