using UnityEngine;

/// <summary>
/// Done everything and waiting for quit-message?
/// This Switchable quits the Application
/// </summary>
public class SwitchableApplicationQuit: Switchable
{
	public override void Enter ()
	{
		// Application.Quit is ignored when running in the Unity editor.
		Application.Quit();	
	}
}
