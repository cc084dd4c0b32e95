/*
 * Pairs a dialogue name with a wait time in seconds; the default constructor gives an empty name
 * and zero wait.
 */
using System;

public class DialoguePair
{
	public DialoguePair ()
	{
		DialogueName = String.Empty;
		WaitTime 	 = 0f;
	}
	
	public DialoguePair (string dialogueName, float waitTime = 0f)
	{
		DialogueName = dialogueName;
		WaitTime = waitTime;
	}
	
	public string DialogueName{ get; set; }
	public float WaitTime{ get; set; }	
}
