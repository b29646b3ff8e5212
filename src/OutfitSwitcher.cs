/*
 * Applies the worn outfit to the character's sprite renderers. LoadOutfit reads each slot id in
 * Game.Instance.CurOutfit, looks up that OutfitList entry and copies its sprites. It runs at Start
 * and again whenever the menu or store calls it.
 */
using UnityEngine;
using UnityEngine.UI;

public class OutfitSwitcher : MonoBehaviour
{
    public SpriteRenderer Head;
    public SpriteRenderer Mouth;
    public SpriteRenderer EyeLeft;
    public SpriteRenderer EyeRight;
    public SpriteRenderer HandLeft;
    public SpriteRenderer HandRight;
    public SpriteRenderer FootLeft;
    public SpriteRenderer FootRight;
    public SpriteRenderer Body;

	// Use this for initialization
	void Start ()
    {
        LoadOutfit();
	}

    public void LoadOutfit()
    {
        int id = -1;
        Outfit outfit = null;

        // The head slot also sets the mouth and both eyes. A negative id leaves that slot's
        // renderers as they are, and each slot is looked up on its own, so one character can mix
        // outfits.
        id = Game.Instance.CurOutfit.Head;
        if (id >= 0)
        {
            outfit = Game.Instance.OutfitList[id];
            Head.sprite = outfit.Head;
            Mouth.sprite = outfit.Mouth;
            EyeLeft.sprite = outfit.Eye;
            EyeRight.sprite = outfit.Eye;
        }

        id = Game.Instance.CurOutfit.Hands;
        if (id >= 0)
        {
            outfit = Game.Instance.OutfitList[id];
            HandLeft.sprite = outfit.Hand;
            HandRight.sprite = outfit.Hand;
        }

        id = Game.Instance.CurOutfit.Feet;
        if (id >= 0)
        {
            outfit = Game.Instance.OutfitList[id];
            FootLeft.sprite = outfit.Foot;
            FootRight.sprite = outfit.Foot;
        }

        id = Game.Instance.CurOutfit.Body;
        if (id >= 0)
        {
            outfit = Game.Instance.OutfitList[id];
            Body.sprite = outfit.Body;
        }
    }
}
