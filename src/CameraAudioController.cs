using UnityEngine;

[RequireComponent(typeof(CameraUnderwaterListener))]
public class CameraAudioController : GameScript
{
	//References
	public AudioSource underwaterAudio;
	
	private void OnChangeUnderwater(bool isUnder)
	{
		if(underwaterAudio)
		{
			// isPlaying checks keep a repeated message from restarting or re-stopping the clip;
			// with no source assigned nothing happens.
			if(isUnder)
			{
				//Finally toggle state and update audio
				if(!underwaterAudio.isPlaying)
					underwaterAudio.Play();
			}
			else
			{
				//Finally toggle state and update audio
				if(underwaterAudio.isPlaying)
					underwaterAudio.Stop();
			}
		}
	}
}
