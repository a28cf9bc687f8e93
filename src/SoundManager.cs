using UnityEngine;

/// <summary>
/// Music and sound effects, kept across scene loads. Effects play only while the sound setting is
/// on, and the loss voice only while its own setting is on.
/// </summary>
public class SoundManager : MonoBehaviour {

	private static SoundManager _instance = null;
	public static SoundManager Instance
	{
		get {return _instance;}
	} // Instance Function

	public AudioSource musicSource;
	public AudioSource sfxSource;
	public AudioClip musicClip;
	public AudioClip buttonClip;
	public AudioClip shoveClip;
	public AudioClip placeClip;
	public AudioClip hokmClip;
	public AudioClip cheersClip;
	public AudioClip shuffleClip;
	public AudioClip impactClip;
	public AudioClip rahimClip;

	void Awake ()
	{
		if (_instance != null && _instance != this) {
			Destroy (gameObject);
			return;
		} // if
		_instance = this;
		DontDestroyOnLoad (gameObject);
	} // Awake Function

	public void StartMusic()
	{
		if (!musicSource.isPlaying)
		{
			musicSource.clip = musicClip;
			musicSource.loop = true;
			musicSource.Play ();
		} // if
	} // StartMusic Function

	public void StopMusic()
	{
		musicSource.Stop ();
	} // StopMusic Function

	void PlaySFX(AudioClip clip)
	{
		if (UserData.Instance.hasSFX)
			sfxSource.PlayOneShot (clip);
	} // PlaySFX Function

	public void StartButtonSound() { PlaySFX (buttonClip); }
	public void PlayShoveSound() { PlaySFX (shoveClip); }
	public void PlayPlaceSound() { PlaySFX (placeClip); }
	public void PlayHokmSound() { PlaySFX (hokmClip); }
	public void PlayCheersSound() { PlaySFX (cheersClip); }
	public void StartShuffleSound() { PlaySFX (shuffleClip); }
	public void StartImpactSound() { PlaySFX (impactClip); }

	public void PlayRahimSound()
	{
		if (UserData.Instance.isRahim)
			sfxSource.PlayOneShot (rahimClip);
	} // PlayRahimSound Function

} // SoundManager Class
