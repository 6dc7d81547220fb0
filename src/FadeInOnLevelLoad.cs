using UnityEngine;
using System.Collections;


/// <summary>
/// Covers the screen with an opaque overlay from Awake, then fades it out after a level loads and
/// unlocks both characters once the fade time has passed.
/// </summary>
public class FadeInOnLevelLoad : MonoBehaviour
{
	//define references
	PlayerControllerMrLight lightMovement;
	Shadowinput shadowInput;
    Texture2D m_FadeTexture;
    public Color userDefinedColor;
    Rect screenRect;

	//the time for the fade
	public float timeForFade = 1.0f;

	//some internal variables
	bool fadeInStarted = true;
    /// <summary>
    /// Starts fully opaque, so the scene stays hidden until the fade begins.
    /// </summary>
    Color m_CurrentScreenOverlayColor = new Color(0,0,0,1);
    Color m_TargetScreenOverlayColor = new Color(0,0,0,0);
	Color m_DeltaColor = new Color(0,0,0,0);


    void Awake()
    {
        // define the texture and it's initial color
        m_FadeTexture = new Texture2D(1, 1);
        // Applying the opaque color in Awake means the very first OnGUI frame already draws black.
        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
    }

	
	void Start ()
	{
		//initialize the references
		lightMovement = Singleton<Player>.Instance.mrLight.Movement;
		shadowInput = Singleton<Player>.Instance.drShadow.Input;
		
		//tell them not to rely on keyboard input, because the input gets ready only after the delay set in OnLevelWasLoaded
		lightMovement.canControl = false;
		shadowInput.canControl = false;

        // The rect extends past the screen edges so no border pixel is left uncovered.
        screenRect = new Rect (-10, -10, Screen.width + 10, Screen.height + 10);
	}
	
	/// <summary>
	/// Runs as a coroutine after each level load; the half-second wait comes before the fade
	/// starts.
	/// </summary>
	IEnumerator OnLevelWasLoaded (int level)
    {
        yield return new WaitForSeconds(0.5f);
		fadeInStarted = true;
		
		//fade from black screen to stage. this corresponds to the fading out of the black screen in Update()
    	StartFade(userDefinedColor);
		
		//this wait sets a delay to reenable input and activate other things, so that it synchronises with the time for screen fading
		yield return new WaitForSeconds(timeForFade);
		
		//the input gets enabled again
		lightMovement.canControl = true;
		shadowInput.canControl = true;
		
		// Removes only this component, so this load fades once and the component never reacts to a
		// later load.
		Destroy(this);
		
		yield return 0;
	}
	
	void OnGUI()
    {
        if (!fadeInStarted)
            return;
		
		//fade out
		if (fadeInStarted && m_CurrentScreenOverlayColor != m_TargetScreenOverlayColor)
        {
		    // Snaps to the target once the remaining alpha gap is smaller than one frame's step,
		    // which stops the fade from overshooting. For example, with a delta alpha of -1 per
		    // second and a frame of 0.016 s, it snaps when less than 0.016 alpha is left.
		    if (Mathf.Abs(m_CurrentScreenOverlayColor.a - m_TargetScreenOverlayColor.a) < Mathf.Abs(m_DeltaColor.a) * Time.deltaTime)
            {
		        m_CurrentScreenOverlayColor = m_TargetScreenOverlayColor;
		        SetScreenOverlayColor(m_CurrentScreenOverlayColor);
		        m_DeltaColor = new Color(0, 0, 0, 0);
				
				// Once this is false, OnGUI returns early and draws nothing more.
				fadeInStarted = false;
		    }
		    else
            {
		        SetScreenOverlayColor(m_CurrentScreenOverlayColor + m_DeltaColor * Time.deltaTime);
            }
        }
		
		//draw texture
        if (m_CurrentScreenOverlayColor.a > 0f)
		{
			GUI.DrawTexture (screenRect, m_FadeTexture);
		}
    }
		
	void SetScreenOverlayColor(Color newScreenOverlayColor)
    {
		//set transparency of texture
        m_CurrentScreenOverlayColor = newScreenOverlayColor;
		m_FadeTexture.SetPixel (0, 0, m_CurrentScreenOverlayColor);
		// Apply is needed because SetPixel only changes the CPU copy of the texture.
		m_FadeTexture.Apply();
	}
	
	void StartFade(Color newScreenOverlayColor)
    {
        // A zero or negative fade time would divide by zero below, so the color is set directly
        // instead.
        if (timeForFade <= 0f)
        {
            SetScreenOverlayColor(newScreenOverlayColor);
        }
        else
        {
            m_TargetScreenOverlayColor = newScreenOverlayColor;
            // The delta is a change per second, which OnGUI scales by Time.deltaTime. For example,
            // going from alpha 1 to alpha 0 over 1 s gives -1 per second.
            m_DeltaColor = (m_TargetScreenOverlayColor - m_CurrentScreenOverlayColor) / timeForFade;
        }
    }
}
