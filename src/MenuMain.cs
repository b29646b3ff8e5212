/*
 * Runs the main menu panel. MenuMgr activates it and sends StartUp, which collapses the title and
 * buttons, hides the ad button, reapplies the player's outfit and starts one of two intro
 * coroutines. The long intro shows the enemy and reveals the title, subtitle and buttons one
 * second apart. The short intro hides the enemy, places the player and plays every animation
 * together after half a second. Both end by showing the ad button when treasure is held and an ad
 * is ready, and each button handler plays a sound and asks MenuMgr for another panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class MenuMain : MonoBehaviour
{
    public GameObject GoogleButton;
    public GameObject PlayButton;
    public GameObject OptionButton;
    public GameObject StoreButton;
    public GameObject AdButton;

    public GameObject Player;
    public GameObject Enemy;
    public GameObject Title;
    public GameObject SubTitle;

    /// <summary>
    /// Called by name through SendMessage from MenuMgr.ActivateState. playIntro is true only for
    /// the first activation of a run, because MenuMgr clears its static flag after its first Start.
    /// </summary>
    private void StartUp(bool playIntro)
    {
        // A zero x scale collapses each element horizontally before its Animation is played.
        Title.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        SubTitle.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        GoogleButton.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        PlayButton.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        OptionButton.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        StoreButton.transform.localScale = new Vector3(0.0f, 1.0f, 1.0f);
        
		AdButton.SetActive(false);
		
        // Reapplies the worn outfit, since the store can change it while this panel is inactive.
        Player.GetComponent<OutfitSwitcher>().LoadOutfit();

        if (playIntro)
        {
            StartCoroutine(FirstIntro());
        }
        else
        {
            StartCoroutine(Intro());
        }
    }

    private IEnumerator FirstIntro()
    {
        Enemy.SetActive(true);
        Player.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        Animation anim = Title.GetComponent<Animation>();
        anim.Play();

        yield return new WaitForSeconds(1.0f);

        anim = SubTitle.GetComponent<Animation>();
        anim.Play();

        yield return new WaitForSeconds(1.0f);

        anim = GoogleButton.GetComponent<Animation>();
        anim.Play();

        anim = PlayButton.GetComponent<Animation>();
        anim.Play();

        anim = OptionButton.GetComponent<Animation>();
        anim.Play();

        anim = StoreButton.GetComponent<Animation>();
        anim.Play();

        // Checked once, when the intro ends; an ad that becomes ready later does not show the
        // button until the next StartUp.
        if (Game.Instance.HasTreasure && Advertisement.IsReady("rewardedVideoZone"))
        {
            AdButton.SetActive(true);
        }
    }

    private IEnumerator Intro()
    {
        Enemy.SetActive(false);
        Player.SetActive(true);
        Player.transform.localPosition = new Vector3(0.0f, -7.86f, 0.0f);

        yield return new WaitForSeconds(0.5f);

        Animation anim = GoogleButton.GetComponent<Animation>();
        anim.Play();

        anim = PlayButton.GetComponent<Animation>();
        anim.Play();

        anim = OptionButton.GetComponent<Animation>();
        anim.Play();

        anim = Title.GetComponent<Animation>();
        anim.Play();

        anim = SubTitle.GetComponent<Animation>();
        anim.Play();

        anim = StoreButton.GetComponent<Animation>();
        anim.Play();

        if (Game.Instance.HasTreasure && Advertisement.IsReady("rewardedVideoZone"))
        {
            AdButton.SetActive(true);
        }
    }

    // Turn off our OBJECTS on deactivate
    void OnDisable()
    {
        // Unity objects compare equal to null once destroyed, so this skips references that are
        // unassigned or already gone.
        if (Enemy != null)
        {
            Enemy.SetActive(false);
        }

        if (Player != null)
        {
            Player.SetActive(false);
        }
    }

    public void OnGoogleButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        Application.OpenURL("market://details?id=com.example.simondemo");
    }

    public void OnOptionButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.OptionMenu, true);
    }

    public void OnStoreButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.StoreMenu, true);
    }

    public void OnLevelButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.LevelMenu, true);
    }

    public void OnAdButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.AdMenu, true);
    }
}
