/*
 * Keeps one persistent audio object that gives each configured sound its own AudioSource, plays
 * effects by name scaled by the game manager's sound volume, and loops randomly picked music.
 * Awake builds the sources and must run before Play is called, Start picks the first track, and
 * Update both replaces a finished track and runs the fade for queued stops. Stop only queues a
 * name; the fade does the stopping over later frames.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{	
	public gameManager myGameManager;
	public Sound[] sounds;
	public Sound[] music;
	public static AudioManager instance;
	
	private AudioSource musicSource;
	private int musicIndex = 0;
	private bool musicPlaying = false;
	private List<string> stopQ = new List<string>();
	
	/// <summary>
	/// Track volume times the player's setting, e.g. 0.8 * 0.5 = 0.4; call it again whenever the
	/// setting changes.
	/// </summary>
	public void setMusicVolume(){
		musicSource.volume = music[musicIndex].volume*myGameManager.musicVolume;
	}
	
	private void playMusic()
	{
		musicSource.clip = music[musicIndex].clip;
		musicSource.pitch = music[musicIndex].pitch;

		musicSource.Play();
		musicPlaying = true;
    }

	/// <summary>
	/// An unknown name is ignored. The optional volume multiplies the sound's and the global
	/// volume, so callers pass a distance falloff.
	/// </summary>
	public void Play (string name, float volume = 1f)
    {
		Sound s = System.Array.Find(sounds, sound => sound.name == name);
		
		if(s == null){
			return;
		}
		
		s.source.volume = s.volume * myGameManager.soundVolume * volume;
		// A stop still queued from before would fade out the sound started now.
		stopQ.RemoveAll(stop => stop == name);
		s.source.Play();       
    }
	
	public void Stop (string name)
    {
		stopQ.Add(name);
    }
	
	/// <summary>
	/// Queued sounds lose one volume unit per second of game time; while paused, deltaTime gives no
	/// progress, so a fixed 0.1 per frame is used instead. At zero the sound stops and leaves the
	/// queue.
	/// </summary>
	void FadeOutIntoStop () {
		if(stopQ.Count > 0){
			for(int i = 0; i < stopQ.Count; i++){		
				Sound s = System.Array.Find(sounds, sound => sound.name == stopQ[i]);
				
				if(s != null){
					if (s.source.volume > 0){
						if(Time.timeScale > 0){
							s.source.volume -= 1*Time.deltaTime;
						}
						else{
							s.source.volume -= 0.1f;
						}
					}else{
						s.source.Stop(); 
						stopQ.Remove(stopQ[i]);
					}
				}
			}	
		}
    }
	
	void Awake ()
	{
		// A later copy destroys itself, so only the first, kept across scene loads, serves
		// instance.
		if(instance == null){
            instance = this;
		}else{
            Destroy(gameObject);
            return;
        }    
		
		DontDestroyOnLoad(gameObject);
		
		foreach(Sound sound in sounds)
		{
			sound.source = gameObject.AddComponent<AudioSource>();
			sound.source.clip = sound.clip;
			sound.source.volume = sound.volume;
			sound.source.pitch = sound.pitch;
			sound.source.loop = sound.loop;
		}
		
		musicSource = gameObject.AddComponent<AudioSource>();		
		myGameManager.LoadSettings();
    }
	
	void Start ()
	{
		musicIndex = Random.Range(0,music.Length);
		playMusic();
		setMusicVolume();
    }
	
	void Update ()
	{
		// musicPlaying stays true until a track ends by itself; the next track is random and may
		// repeat the last one.
		if(musicPlaying == true && musicSource.isPlaying == false){
			musicPlaying = false;
			//change music
			musicIndex = Random.Range(0,music.Length);
			playMusic();
			setMusicVolume();
		}
		
		FadeOutIntoStop();
    }
}
