/*
 * Plays menu or gameplay music on the attached AudioSource. Whenever a clip ends and music is
 * enabled, Update replays the last requested kind.
 */
using UnityEngine;

public class MusicBoxScr : MonoBehaviour {
	
	MusicStat currentMusicStat; 
	int musicNumClip = -1;

		
	void Awake () {				
	}
	
	void Start () {
	}
	
	void Update () {	
		
		if(!audio.isPlaying){
			if(StaticClassWithVariables.gameSettings.musicEnabled){
				StartMusic(currentMusicStat);
			}	
		}
	
	}
	
	public void StartMusic(MusicStat _musicStat){
		MusicStat _ms = _musicStat;
		
		// When music is disabled, the request becomes OFF, which also stops a playing clip.
		if(!StaticClassWithVariables.gameSettings.musicEnabled){
			_ms = MusicStat.OFF;
		}
		currentMusicStat = _ms;
		switch(_ms){
			case MusicStat.OFF:
				if(audio.isPlaying){
					audio.Stop();
				}
				break;
			case MusicStat.Menu:
				audio.clip = MainResContainer.instance.musicClips.Intro;
				audio.Play();
				break;
			default:
				int num = -1;
				// Draws again until the index differs from the previous clip, so a track does not
				// repeat back to back.
				do{
					num = Random.Range(0, (MainResContainer.instance.musicClips.GamePlay.Length));
				}
				while(num == musicNumClip);
				musicNumClip = num;
			
				audio.clip = MainResContainer.instance.musicClips.GamePlay[musicNumClip];
				audio.Play();
				break;
			
		}
		
	}	

}
