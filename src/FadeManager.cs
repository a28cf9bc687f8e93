/*
 * Fades a full-screen image. The image starts opaque and fades in when the scene starts, and
 * FadeToScene fades it to opaque before loading the named scene. A second pair of flags fades up
 * and then back down. Each phase changes alpha by deltaTime/fadeTime per frame, so a full fade
 * takes fadeTime seconds; at the default 0.25 s and 60 fps that is about 15 frames. Instance keeps
 * the first FadeManager that wakes; later ones do not replace it.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeManager : MonoBehaviour {

	private static FadeManager _instance = null;
	public string nextScene;
	public Image screen;
	public float fadeTime = 0.25f;
	public bool isInFadeOut;
	public bool isInFadeIn;
	public bool isInFadeInFadeOutIn;
	public bool isInFadeInFadeOutOut;
	public bool newFadeIn = true;
	public static FadeManager Instance
	{
		get {return _instance;}
	} // INstance Function
	
	void Awake()
	{
		// Stops the device screen from dimming or sleeping.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Color c = screen.color;
		c.a = 1f;
		screen.color = c;

		newFadeIn = true;

		if (_instance == null) {
			_instance = this;
		} // if

	}
	
	void Start () 
	{
		isInFadeIn = true;
		Color c = screen.color;
		c.a = 1f;
		screen.color = c;
	}

	public void FadeToScene(string sceneName)
	{
		nextScene = sceneName;
		gameObject.SetActive(true);
		isInFadeIn = false;
		isInFadeOut = true;
	} // FadeToScene Function
	
	// Update is called once per frame
	void Update () 
	{
		if (isInFadeIn) 
		{
			// On the first fade-in frame only newFadeIn is cleared, so alpha stays at 1 for that
			// frame.
			if (newFadeIn) {
				newFadeIn = false;
			} // if
			else {
				Color c = screen.color;
				c.a -= Time.deltaTime / fadeTime;
				screen.color = c;
				// Once alpha falls below zero the fade ends and the object is made inactive, which
				// stops Update until FadeToScene makes it active again.
				if (c.a < 0) 
				{
					c.a = 0;
					isInFadeIn = false;
					gameObject.SetActive(false);
				} // if
			} // else
		} // if
		else if (isInFadeOut) 
		{
			Color c = screen.color;
			c.a += Time.deltaTime / fadeTime;
			screen.color = c;
			if (c.a >= 1f) 
			{
				c.a = 1f;
				isInFadeOut = false;
				// The scene named in nextScene is loaded only after the screen is fully opaque.
				Application.LoadLevel(nextScene);
			} // if
		} // if
		else if (isInFadeInFadeOutIn) 
		{
			Color c = screen.color;
			c.a += Time.deltaTime / fadeTime;
			screen.color = c;
			if (c.a >= 1f) 
			{
				c.a = 1f;
				isInFadeInFadeOutIn = false;
				// Once the image is fully opaque, the fade down starts on the next frame.
				isInFadeInFadeOutOut = true;
			} // if
		} // if
		else if (isInFadeInFadeOutOut) 
		{
			Color c = screen.color;
			c.a -= Time.deltaTime / fadeTime;
			screen.color = c;
			if (c.a < 0) 
			{
				c.a = 0;
				isInFadeInFadeOutOut = false;
				gameObject.SetActive(false);
			} // if
		} // if
	} // Update Function
	
	public void print222(string s)
	{
	} // print222 Function 

} // FadeManager Class
