using UnityEngine;

[AddComponentMenu("Game/Player/DrShadow/ShadowInput")]
public class Shadowinput : MonoBehaviour {
	[HideInInspector] public bool dropButton;
	[HideInInspector] public Vector3 leftAnalog;
	[HideInInspector] public bool carryButton;

	/// <summary>
	/// Several button names may map to one action; any of them being held counts.
	/// </summary>
	public string[] dropButtonName = {"Jump"};
	public string[] carryButtonName = {"Fire2"};

	public bool canControl=true;
	private float v,h;

	void Update()
	{
		if(canControl==true)
		{
			//get the input for the players moving and sprinting
			dropButton = checkButton(dropButtonName);
			carryButton = checkButton(carryButtonName);
			v = Input.GetAxis("Vertical");
			h = Input.GetAxis("Horizontal");
			leftAnalog.x = h;
			leftAnalog.y = v;
			leftAnalog.z = 0;
			
		}
		else
		{
			// With control disabled all input reads as released and centred, so held buttons do
			// not stick.
			dropButton=carryButton=false;
			leftAnalog=Vector3.zero;
		}
	}

	/**
	 * check if one button of the given keyNames-list is pressed
	 * @param buttons: keyNameList
	 * @return bool: true = pressed
	 */
	private bool checkButton(string[] buttons){
		for(int i = 0; i < buttons.Length; i++){
			if(Input.GetButton(buttons[i]))
				return true;
		}
		return false;
	}
}
