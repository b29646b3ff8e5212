/*
 * Creates one child AudioSource per clip in SFXList at Start and plays them by SoundID, whose
 * ordinal is used directly as the index into Sounds, so the enum order must match the clip order.
 * Awake publishes Instance before any Start runs, and each play call reads the current volume from
 * Game.Instance.SoundVolume.
 */
using UnityEngine;
using System.Collections.Generic;

public enum SoundID
{
	Brains,
	Button,
	DemonDie,
	DemonLaugh,
	Die,
	Hit,
	Teleport,
	Explosion,
	Shoot,
	ClickDown,
	ClickUp,
	DoorClose,
	DoorOpen,
	Lock,
	MusicOSTOne,
	Jump,
	Cash
}

public class SoundMgr : MonoBehaviour
{
	public AudioClip[] SFXList;
	public List<GameObject> Sounds;

	public static SoundMgr Instance { get; private set; }

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		for(int i = 0; i < SFXList.Length; i++)
		{
			GameObject go = new GameObject("SoundFX");
			go.transform.parent = transform;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = SFXList[i];
			Sounds.Add(go);
		}
	}

	public void PlaySFXLoop(SoundID index)
	{
		AudioSource source = Sounds[(int)index].GetComponent<AudioSource>();
		source.volume = Game.Instance.SoundVolume;
		source.Stop();
		source.loop = true;
		source.Play();
	}

	public void StopSFXLoop(SoundID index)
	{
		AudioSource source = Sounds[(int)index].GetComponent<AudioSource>();
		source.Stop();
	}

	public void PlaySFX(SoundID index)
	{
		AudioSource source = Sounds[(int)index].GetComponent<AudioSource>();
		source.volume = Game.Instance.SoundVolume;
		// Stopping first restarts a clip that is already playing, so one sound never overlaps
		// itself.
		source.Stop();
		source.Play();
	}
}
