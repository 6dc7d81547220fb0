using UnityEngine;
using System; //gets string values
using System.Reflection; //gets attribute values from classes

public class LevelLoading : MonoBehaviour {

	Rect LoadingTextRect = new Rect( 20f, 20f, 100f, 30f );
	Rect Button = new Rect( 10f, 10f, 150f, 50f );
	
	string LoadingText;
	string levelName;
	AsyncOperation loadOperation;

	public string loadingKey = "l";
	private float buttonHeight;

	//toggle scene - select scenes in the loading gui Menu

	private void Awake()
	{
		// Kept across level loads so the progress text can still be drawn during the async load.
		DontDestroyOnLoad( this );
		buttonHeight = 40f;
	}
	
	private void OnGUI()
	{
		if( Application.isLoadingLevel )
		{
			// A load started elsewhere has no operation of this script to report on.
			LoadingText = levelName + (loadOperation != null ? loadOperation.progress.ToString() : "");
			// The box is 20 px wide per character of the text.
			LoadingTextRect.width = LoadingText.Length * 20;
			GUI.TextArea( LoadingTextRect, LoadingText );
		}
		else if( Input.GetKey( loadingKey ) )
		{
			int i = 0;
			//iterate the fields of a class - here the GlobalNames.Level class
			FieldInfo[] fields = typeof( GlobalNames.Level ) .GetFields();
			// Every public field of GlobalNames.Level becomes a button. GetRawConstantValue throws
			// for fields that are not constants.
			foreach( FieldInfo field in fields )
			{
				//GetRawConstantValue allows you to access only the value filed
				string current_level = field.GetRawConstantValue().ToString();
				
				//keep correct distances between the buttons
				Button.yMin = 10f + i * buttonHeight;
				// With buttonHeight 40, button i spans y 10+40i to 40+40i. For example, i=1 gives
				// 50 to 80, leaving 10-pixel gaps.
				Button.yMax = buttonHeight + i * buttonHeight;
				//construct the buttons with the previously aquired Level values
				if( GUI.Button( Button, ( current_level ) ) )
				{
					levelName = "Loading: " + current_level;
					loadOperation = Application.LoadLevelAsync( current_level );
				}
				++i;
			}
		}
	}
}
