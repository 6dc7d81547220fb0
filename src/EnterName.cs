using UnityEngine;
using System.Collections.Generic;

public class EnterName : MonoBehaviour {
	
	bool blinking;
	public bool canEnter;
	float blinkTimer;
	
	
	/// Floats for changing the letters
	public float minimumTimeUntilLetterChange = 0.2f;
	private float TimeUnitlNextLetterChange;
	Dictionary<char, Vector2> keyOffsets = new Dictionary<char, Vector2>();
	List<char> keys = new List<char>();
	int index;
	[HideInInspector]public char letter;

	void Start () {
		int c = 65;
		
		// The texture is an 8x5 grid of 1/8 cells, with rows going down. Offsets stay exact
		// because 0.125 is a binary fraction.
		for (var y = 0.0f; y >= -0.5; y -= (128.0f/1024.0f))
		{
			for (var x = 0.0f; x <= 0.875; x += (128.0f/1024.0f))
			{
				keyOffsets.Add((char)c, new Vector2(x, y));
				keys.Add((char)c);
				c++;
				// After 'Z' (90) it jumps to '0' (48). Row 4 then holds '6' to '9' at x 0 to
				// 0.375, and the loop stops after '9'.
				if (c > 90){
					c = 48;
				}
				if (c == 58){
					break;
				}
			}
		}
		// The four symbols fill the rest of the last row. That makes 26 + 10 + 4 = 40 keys.
		keyOffsets.Add('_', new Vector2(0.5f, -0.5f));
		keyOffsets.Add(':', new Vector2(0.625f, -0.5f));
		keyOffsets.Add(' ', new Vector2(0.75f, -0.5f));
		keyOffsets.Add('*', new Vector2(0.875f, -0.5f));
		
		keys.Add('_');
		keys.Add(':');
		keys.Add(' ');
		keys.Add('*');
		
		blinking = true;
		blinkTimer = 0.0f;
		TimeUnitlNextLetterChange = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {

		
		// Only the slot enabled by ChangeLetters reacts to up and down.
		if (canEnter){
			// Just a little timer so that the player can't flipp through the alphabet quite as fast as he wants to.
			if (TimeUnitlNextLetterChange > 0.0f){
				TimeUnitlNextLetterChange -= Time.deltaTime;
			}
			else {
				if (Input.GetKeyDown("down") || Input.GetAxis ("Vertical") <= -0.9f)
				{
					TimeUnitlNextLetterChange = minimumTimeUntilLetterChange;
					
					// index wraps over all 40 keys, 0 to 39. Adding keys means changing 39 here
					// and below.
					if (--index < 0) 
					{
						index = 39; // Amount of your keys available
					}
				}
				
				if (Input.GetKeyDown("up") || Input.GetAxis ("Vertical") >= 0.9)
				{
					TimeUnitlNextLetterChange = minimumTimeUntilLetterChange;
					
					if (++index > 39) // Amount of your keys available
					{
						index = 0;
					}
				}
			}
		}

		// stop entering name when space is pressed
		if (Input.GetKeyDown ("space")){
			canEnter = false;
		}

		/// Change active letter
		renderer.material.SetTextureOffset ("_MainTex", keyOffsets[keys[index]]);
		// The texture offset and letter are refreshed every frame, even while the slot is
		// inactive.
		letter = keys[index];
		blink();
	}
	
	
	void blink(){
		blinkTimer += Time.deltaTime;
		if (canEnter){
			// While active, each 0.5 s cycle shows the letter for 0.2 s and hides it for 0.3 s.
			if (blinkTimer >= 0.2f){
				renderer.enabled = false;
				if (blinkTimer >= 0.5f){
					renderer.enabled = true;
					blinkTimer = 0.0f;
				}
			}
		}
		else {
			renderer.enabled = true;
		}
	}
}
