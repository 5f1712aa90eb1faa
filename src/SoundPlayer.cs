/*
 * Plays sound effects and looping music through the AudioSource components of two serialized
 * objects, using a static instance set in Awake. PlayBGM skips a clip that is already set unless
 * restart is given.
 */
using UnityEngine;

public class SoundPlayer:MonoBehaviour
{
	private static SoundPlayer instance;
		
	[SerializeField]
	GameObject se;
	[SerializeField]
	GameObject bgm;
	
	void Awake()
	{
		instance = this;	
	}
	
	public static void Play(AudioClip clip)
	{
            // Each call replaces the clip, which cuts off any effect still playing.
            instance.se.audio.clip = clip;
            instance.se.audio.Play();
	}
	
	public static void PlayBGM(AudioClip clip, bool restart = false)
	{
		if (instance.bgm.audio.clip != clip || restart)
		{
			instance.bgm.audio.clip = clip;	
			instance.bgm.audio.loop = true;
			instance.bgm.audio.Play();
		}
	}

    public static void StopBGM()
    {
        SetBGMPitch(1);
        instance.bgm.audio.Stop();
        // Clearing the clip lets PlayBGM start that same clip again later.
        instance.bgm.audio.clip = null;
    }
	
	public static void SetBGMPitch(float pitch)
	{
		instance.bgm.audio.pitch = pitch;
	}
}
