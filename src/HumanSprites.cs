/*
 * Switches a character's look by toggling groups of sprite renderers. SetZombie and
 * SetPlayerZombie hide the human sprites and show one zombie set, while SetGuard only turns the
 * guard sprites on without hiding any others.
 */
using UnityEngine;

public class HumanSprites : MonoBehaviour {

    public SpriteRenderer[] Human;
    public SpriteRenderer[] Zombie;
    public SpriteRenderer[] Guard;
    public SpriteRenderer[] PlayerZombie;

    public void SetPlayerZombie() {
        foreach (SpriteRenderer r in Human)
            r.enabled = false;

        foreach (SpriteRenderer r in PlayerZombie)
            r.enabled = true;
    }

    public void SetGuard() {
        foreach (SpriteRenderer r in Guard)
            r.enabled = true;
    }

    public void SetZombie() {
        foreach (SpriteRenderer r in Human)
            r.enabled = false;

        foreach (SpriteRenderer r in Zombie)
            r.enabled = true;

        // This also hides the player-zombie set, so after an earlier SetPlayerZombie call only the
        // zombie group stays visible.
        foreach (SpriteRenderer r in PlayerZombie)
            r.enabled = false;
    }

}
