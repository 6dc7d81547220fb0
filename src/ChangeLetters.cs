using UnityEngine;
using System.Collections;

public class ChangeLetters : MonoBehaviour {
	
	GameObject letter_1;
	GameObject letter_2;
	GameObject letter_3;

	/// <summary>
	/// Index of the letter slot being edited. moveLetters wraps it into 0..2.
	/// </summary>
	int counter = 0;
	GameObject[] letters = new GameObject[3];
	public float minimumTimeUntilLetterChange = 0.2f;
	private float TimeUnitlNextLetterChange;
	bool canMoveLetters = true;


	// Use this for initialization
	void Start () {
		letter_1 = GameObject.Find ("Letter_1");
		letter_2 = GameObject.Find ("Letter_2");
		letter_3 = GameObject.Find ("Letter_3");
		letters[0] = letter_1;
		letters[1] = letter_2;
		letters[2] = letter_3;
		TimeUnitlNextLetterChange = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {

		/// Just a utility variable to avoid having to press a button too fast. The delay here is the same thats defined by minimumTimeUntilLetterChange
		if (TimeUnitlNextLetterChange > 0.0f){
			TimeUnitlNextLetterChange -= Time.deltaTime;
		}
		else {
			// Keys step once per press. An axis held past 0.9 repeats every
			// minimumTimeUntilLetterChange, 0.2 s by default.
			if (Input.GetKeyDown("right")||Input.GetAxis ("Horizontal") >= 0.9f){
				TimeUnitlNextLetterChange = minimumTimeUntilLetterChange;
				counter++;
			}
			if (Input.GetKeyDown("left")||Input.GetAxis ("Horizontal") <= -0.9f){
				TimeUnitlNextLetterChange = minimumTimeUntilLetterChange;
				counter--;
			}
		}
		// The name is read from the three slots when confirmed. It is written to PlayerPrefs under
		// "PlayerName" and to Game.
		if (Input.GetKeyDown ("space") || Input.GetButtonDown ("Jump") || Input.GetKeyDown("return") || Input.GetKeyDown(KeyCode.Joystick1Button7)){
			string playerName = string.Format("{0}{1}{2}", letter_1.GetComponent<EnterName>().letter,letter_2.GetComponent<EnterName>().letter,letter_3.GetComponent<EnterName>().letter);
			PlayerPrefs.SetString("PlayerName", playerName);
			Singleton<Game>.Instance.playerName  = playerName;
			// From here on, moveLetters keeps every slot disabled.
			canMoveLetters = false;
		}
		// Runs every frame, so it overrides any canEnter value the slots set themselves.
		moveLetters(canMoveLetters);
	}
	
	/// Moves from left to right with our without going in an infinite loop back. If you want the letters to stay out of bounds of your array you just have to change counter.
	/// You just need to call this function frame-based (if you want it in Update it will be called every Frame exactly Frames per second times). It's not bad to loop it(depends on what you want) inside an IEnumerator (Using yield Functions).
	
	void moveLetters(bool canMove){
		if (canMove){
			// Wraps both ways: 3 goes to 0 and -1 goes to 2.
			if (counter > 2){
				counter = 0;
			}
			if (counter < 0){
				counter = 2;
			}
			// Exactly one slot can take input at a time.
			letters[counter].GetComponent<EnterName>().canEnter = true;
			for(int i = 0; i <= 2; i++){
				if (i != counter){
					letters[i].GetComponent<EnterName>().canEnter = false;
				}
			}
		}
		else{
			for(int i = 0; i <= 2; i++){
				letters[i].GetComponent<EnterName>().canEnter = false;
			}
		}
	}
}
