/*
 * Static sound helpers. Play spawns a temporary positioned AudioSource from Resources for one
 * clip, PlayMenuSound reuses the fixed audiobox object, and SetMusic hands a MusicStat to the
 * music box. Both sound methods return at once when sound is switched off.
 */
using UnityEngine;

public static class AudioManager
{
	public static void Play (AudioClip _ac, Transform _transform)
	{
		if(!StaticClassWithVariables.isSound) return;

		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load("sounds/AudioSource", typeof(GameObject)));
		// In level index 0, one-shot sounds play at half the prefab's volume.
		if(Application.loadedLevel == 0) 
			go.audio.volume = go.audio.volume*0.5f;
		go.audio.clip = _ac;
		go.audio.Play();
		go.transform.position = _transform.position;	

		// The temporary object lives for the clip length plus 1.2 s.
		GameObject.Destroy(go, go.audio.clip.length + 1.2f);
	}

	public static void PlayMenuSound(  AudioClip _ac )
	{
		if(!StaticClassWithVariables.isSound) return;

		GameObject audioBox = GameObject.Find("MainGameObj/audiobox");

		if(audioBox.audio.isPlaying) audioBox.audio.Stop();

		audioBox.audio.clip = _ac;
		audioBox.audio.Play();
	}
	
	//set music
	public static void SetMusic(MusicStat musicStat)
	{
		GameObject mB = GameObject.Find("MainGameObj/musicBox");
		MusicBoxScr mBScr = mB.GetComponent<MusicBoxScr>();
		
		mBScr.StartMusic(musicStat);
	}

}
