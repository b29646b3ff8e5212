/*
 * Plays one looping music clip that persists across scene loads. The first StartMusic call creates
 * it, later calls do nothing, and SetVolume has an effect only once it exists.
 */
using UnityEngine;

public class BackGroundMusic : MonoBehaviour {

    private static GameObject MusicObject;
    private static AudioSource Audio;

    public static void StartMusic(float volume) {
        if (MusicObject == null) {
            MusicObject = new GameObject("BackGroundMusic");
            Audio = MusicObject.AddComponent<AudioSource>();
            Audio.loop = true;
            Audio.volume = volume;
            Audio.clip = SoundMgr.Instance.SFXList[(int)SoundID.MusicOSTOne];
            Audio.Play();

           // Keeps the music object alive when a new scene loads.
           DontDestroyOnLoad(MusicObject);
        }
    }

    public static void SetVolume(float volume) {
        if (MusicObject != null && Audio != null) {
            Audio.volume = volume;
        }
    }

}
