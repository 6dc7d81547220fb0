using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the screen out and locks input when a Player enters the trigger, then asks loadlevel to
/// load the next level after timeForFade.
/// </summary>
[RequireComponent (typeof(loadlevel))]
public class FadeOutOnLevelEnd : MonoBehaviour
{
	//define references
	PlayerControllerMrLight lightMovement;
	Shadowinput shadowInput;
	loadlevel loadlevelScript;
	//fade to white if you want to
	public bool fadeToWhite;
	
	//the time for the fade
	public float timeForFade = 1.0f;
	public float timeForInputLock = 0.5f;
	
	public bool performFade = true;

	//some internal variables
	bool fadeOutStarted = false;
	
	/// <summary>
	/// The flag is static, so it is shared by every end trigger and only one load can start. Start
	/// clears it again in each new scene.
	/// </summary>
	static bool isLoading = false;
	
	//the plane to fade out
	GameObject fadingPlane;

    void Start ()
    {
		isLoading = false;
		
		//initialize the references
		lightMovement = Singleton<Player>.Instance.mrLight.Movement;
		shadowInput = Singleton<Player>.Instance.drShadow.Input;
		
		//initialize loadlevel reference
		if (GetComponent<loadlevel>())
		{
			loadlevelScript = GetComponent<loadlevel>();
		}
		
		//get the plane
		if (GameObject.Find("menuMain_Root"))
		{			
			// The fade plane is looked up by name. If menuMain_Root is absent, fadingPlane stays
			// null and no fade is drawn.
			fadingPlane = GameObject.Find("menuMain_Root").transform.FindChild("msh_UI_background").gameObject;
		}
			
		
	}
	
	IEnumerator lockInput()
	{
		//delay the input lock, so that the player can walk away and it is unvisible that he just stops walking
		yield return new WaitForSeconds(timeForInputLock);
		lightMovement.canControl = false;
		shadowInput.canControl = false;
		
		yield return 0;
	}
	
	void OnTriggerEnter (Collider other)
    {		
        if (other.gameObject.CompareTag("Player"))
        {	
			// The input lock is delayed by timeForInputLock, which runs separately from the fade
			// and the load.
			StartCoroutine(lockInput());
			fadeOutStarted = true;
            if(performFade)
            {
	            //play the fade-to-black animation
	            StartFade();
            }
			
			//after the animation is done, end the Level
			if (loadlevelScript && !isLoading)
			{
				isLoading = true;
				StartCoroutine(loadlevelScript.Loading(timeForFade));
			}
			
        }
    }
	
	void StartFade()
	{
		if (fadingPlane)
		{
			//activate the plane to fade out, which was created to do black fade out
			fadingPlane.SetActiveRecursively(true);			
			
			if (fadingPlane.GetComponent<Animation>())
			{
				Animation menuAnimation = fadingPlane.GetComponent<Animation>();
				
				//set fadeout color for plane and animate it
				if (fadeToWhite)
				{
					if (fadingPlane.GetComponent<MeshRenderer>())
					{
						// A U offset of 0.5 picks the other half of the plane's texture than the 0
						// offset used below.
						fadingPlane.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(.5f, 0));
					}
				}
				else 
				{
					if (fadingPlane.GetComponent<MeshRenderer>())
					{
						fadingPlane.GetComponent<MeshRenderer>().material.SetTextureOffset("_MainTex",new Vector2(0, 0));
					}
				}				
					
				//set the animationspeed and play it
				menuAnimation["menu_fadeTo100PercentBlack"].speed = menuAnimation["menu_fadeTo100PercentBlack"].length / timeForFade;		
				// The speed is the clip length divided by timeForFade, so the clip finishes in
				// timeForFade seconds. For example, a 2 s clip with a 1 s fade plays at speed 2.
				menuAnimation.Play("menu_fadeTo100PercentBlack");
				
			}
		}
	}	
}
