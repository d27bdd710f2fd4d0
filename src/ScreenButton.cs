/*
 * Switches to a configured screen when clicked, waiting until the end of the frame first, and
 * offers a static helper that handles the restart-and-return-to-main case.
 */
using System.Collections;
using TouchScript.Gestures;
using UnityEngine;

public class ScreenButton : MonoBehaviour 
{
	[SerializeField]
	private ScreenType screen;
	
	private void OnClick()
	{
		StartCoroutine(WaitAndSelectScreen());
	}
	
	/// <summary>
	/// Delaying to the end of the frame means the switch happens after the current frame's
	/// processing.
	/// </summary>
	IEnumerator WaitAndSelectScreen()
	{
		yield return new WaitForEndOfFrame();
		SetScreen(screen);
	}
	
	/// <summary>
	/// MainAndRestart is not shown as its own screen: it restarts gameplay, then selects Main.
	/// </summary>
	public static void SetScreen(ScreenType type)
	{
		if(type == ScreenType.MainAndRestart)
		{
			SingletonMonoBehaviour<GamePlay>.instance.Restart();
			SingletonMonoBehaviour<ScreenController>.instance.SelectScreen(ScreenType.Main);
		}
		else
		{
			SingletonMonoBehaviour<ScreenController>.instance.SelectScreen(type);
		}
	}
}
