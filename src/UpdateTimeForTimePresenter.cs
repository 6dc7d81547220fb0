/*
 * Once a second, writes the game's playTime and the time since level load as two minutes:seconds
 * lines.
 */
using UnityEngine;
using System;

public class UpdateTimeForTimePresenter : MonoBehaviour
{
	private GUIText gui;

	private void Awake ()
	{
		gui = GetComponent < GUIText >();
	}

	private void Start ()
	{
		StartCoroutine ( updateTime () );
	}

	private string FormatTime ( float fTime )
	{
		TimeSpan t = TimeSpan.FromSeconds ( fTime );

		// Only arguments 1 and 2 are used, so hours are dropped: 3725 seconds shows as "02:05".
		return string.Format ( "{1:D2}:{2:D2}", t.Hours, t.Minutes, t.Seconds, t.Milliseconds );
	}

	private System.Collections.IEnumerator updateTime()
	{
		while( true )
		{
			yield return new WaitForSeconds(1f);
			gui.text = FormatTime(Singleton<Game>.Instance.playTime) + "\n" + FormatTime(Time.timeSinceLevelLoad) ;
		}
	}
}
