/*
 * Plays a movie texture and its soundtrack on a GUITexture. When videoShallStartALevel is set, it
 * loads levelToLoad once the movie ends or when Escape, Jump or joystick button 7 skips it. An
 * empty levelToLoad falls back to the game's current level.
 */
using UnityEngine;

public class VideoPlayer : MonoBehaviour {
	
	public MovieTexture mTex;
	public bool videoShallStartALevel;
	public string levelToLoad;
	
	private GUITexture videoTexture;
	private AudioSource audioSource;
	private bool startLoading;
	
	void Awake() {
		videoTexture = GetComponent<GUITexture>();
		if(videoTexture == null) {
			Debug.Log("videoTexture is not available");
		}
		
		audioSource = GetComponent<AudioSource>();
		if(audioSource == null) {
			Debug.Log("audiosource is not available");
		}
		
		audioSource.clip = mTex.audioClip;
		if(audioSource.clip == null) {
			Debug.Log("clip fail");
		}

		// The inset is offset by half the screen scaled by the camera's viewport rect. A
		// full-screen rect on 1920×1080 gives (960, -540).
		videoTexture.pixelInset = new Rect(Screen.width*camera.rect.width/2,-camera.rect.height*Screen.height/2 ,0,0);
	}
		
	//==============================================================
	void playVideo() {
		mTex.Play();
		audioSource.Play();
		
	}
	//==============================================================
	void stopVideo() {
		mTex.Stop();
		audioSource.Stop();
	}

	void Start () {
		videoTexture.texture = mTex;
		playVideo();
		
		if(levelToLoad.Equals(string.Empty)) {
			levelToLoad = Singleton<Game>.Instance.actualLevel;
		}
	}
	
	void Update () {
		if(!videoShallStartALevel) {
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Joystick1Button7)) {
			
			startLoading = true;
			stopVideo();
			// startLoading is set first, so the end-of-video check below does not issue a second
			// load.
			Application.LoadLevel(levelToLoad);
		}
		// startLoading makes the end-of-video path request the load only once while the load is
		// pending, and not after a skip.
		if(!mTex.isPlaying && !startLoading) {
			startLoading = true;
			stopVideo();
			Application.LoadLevel(levelToLoad);
		}
	}
}
