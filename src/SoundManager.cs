using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
	public AudioSource fxSource;
	public AudioSource musicSource;
    public AudioClip[] musicClips;
	/// <summary>
	/// The float overload of Random.Range includes both ends, so the pitch falls anywhere from 0.95
	/// to 1.05.
	/// </summary>
	public float lowPitchRange = .95f;				//The lowest a sound effect will be randomly pitched.
	public float highPitchRange = 1.05f;			//The highest a sound effect will be randomly pitched.
    public float vol;
    public int track;
    public float time;
    
	public static SoundManager instance = null;						//Allows other scripts to call functions from SoundManager.				

	void Awake ()
	{
        // The int overload of Random.Range excludes the maximum, so any clip index is valid. An
        // empty array makes the index 0 out of range.
        track = Random.Range(0, musicClips.Length);
        musicSource.clip = musicClips[track];
        musicSource.volume = vol;
        musicSource.Play();
        
		//Check if there is already an instance of SoundManager
		if (instance == null)
			//if not, set it to this.
			instance = this;

		//If instance already exists:
		else if (instance != this)
			//Destroy this, this enforces our singleton pattern so there can only be one instance of SoundManager.
			Destroy (gameObject);

	}
	
	//Used to play single sound clips.
	public void PlaySfx (AudioClip clip)
	{
		//Set the clip of our fxSource audio source to the clip passed in as a parameter.
		fxSource.clip = clip;

		//Play the clip.
		fxSource.Play ();
	}
	
	
	//RandomizeSfx chooses randomly between various audio clips and slightly changes their pitch.
	public void RandomizeSfx (params AudioClip[] clips)
	{
		//Generate a random number between 0 and the length of our array of clips passed in.
		int randomIndex = Random.Range(0, clips.Length);

		//Choose a random pitch to play back our clip at between our high and low pitch ranges.
		float randomPitch = Random.Range(lowPitchRange, highPitchRange);

		//Set the pitch of the audio source to the randomly chosen pitch.
		fxSource.pitch = randomPitch;

		//Set the clip to the clip at our randomly chosen index.
		fxSource.clip = clips[randomIndex];

		//Play the clip.
		fxSource.Play();
	}
	
	//RandomizeSfx plays a single audio clip and slightly changes its pitch.
	public void RandomizeSfx (AudioClip clip)
	{

		//Choose a random pitch to play back our clip at between our high and low pitch ranges.
		float randomPitch = Random.Range(lowPitchRange, highPitchRange);

		//Set the pitch of the audio source to the randomly chosen pitch.
		fxSource.pitch = randomPitch;

		//Set the clip to the clip passed in as a parameter.
		fxSource.clip = clip;

		//Play the clip.
		fxSource.Play();
	}


    // Update is called once per frame
    void Update()
    {
        
    }
}
