/*
 * Binds the options sliders to the volumes held on Game.Instance. StartUp loads the values into
 * the sliders, and the slider callbacks write them back, applying music volume at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuOptions : MonoBehaviour
{
    public Slider MusicSlider;
    public Slider SoundSlider;

    private void StartUp(bool playIntro)
    {
        MusicSlider.value = Game.Instance.MusicVolume;
        SoundSlider.value = Game.Instance.SoundVolume;
    }

    public void OnSetMusicVolume()
    {
        Game.Instance.MusicVolume = MusicSlider.value;
        BackGroundMusic.SetVolume(Game.Instance.MusicVolume);
    }

    public void OnSetSoundVolume()
    {
        Game.Instance.SoundVolume = SoundSlider.value;
        SoundMgr.Instance.PlaySFX(SoundID.Button);
    }

    public void OnMusicLink()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        Application.OpenURL("http://www.playonloop.com");
    }

    public void OnBackButton()
    {
        SoundMgr.Instance.PlaySFX(SoundID.Button);
        MenuMgr.ActivateState(MenuMgr.MainMenu);
        // The volumes reach SaveData only here, so changes are persisted only when the panel is
        // left this way.
        SaveData.SetFloat("snd", Game.Instance.SoundVolume);
        SaveData.SetFloat("msc", Game.Instance.MusicVolume);
        SaveData.Save();
    }
}
