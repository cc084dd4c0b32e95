using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a number ("1234"), a progress ("2/3"), a time ("01:42") or "?" on digit planes,
/// drawn from the ingame UV atlas.
/// </summary>
public class ProgressCounter : MonoBehaviour
{
	public enum CounterType
	{
		UNDEFINED,	// "?"
		SINGLE,		// firstDigits
		PROGRESS,	// firstDigits/secondDigits
		TIME		// firstDigits:secondDigits as mm:ss
	}

	public CounterType type;
	public int firstDigits;
	public int secondDigits;

	//Digit planes, the rightmost first (as the score digits of SwitchableScoreCounter); planes not needed are disabled
	public List<GameObject> digitPlanes;

	/// <summary>
	/// Sets the digit planes' textures to show the counter.
	/// </summary>
	public void SetTextures()
	{
		string text;
		switch(type)
		{
			case CounterType.SINGLE:
				text = firstDigits.ToString();
				break;
			case CounterType.PROGRESS:
				text = firstDigits + "/" + secondDigits;
				break;
			case CounterType.TIME:
				text = firstDigits.ToString("00") + ":" + secondDigits.ToString("00");
				break;
			default:
				text = "?";
				break;
		}

		for(int i=0;i<digitPlanes.Count;i++)
		{
			digitPlanes[i].active = i<text.Length;
			if(i>=text.Length)
				continue;

			char symbol = text[text.Length-1-i];
			string uvName;
			switch(symbol)
			{
				case '/':
					uvName = GlobalNames.UI_INGAME_CHAR_SLASH;
					break;
				case ':':
					uvName = GlobalNames.UI_INGAME_CHAR_COLON;
					break;
				case '?':
					uvName = GlobalNames.UI_INGAME_CHAR_QUESTION;
					break;
				default:
					uvName = GlobalNames.UI_INGAME_NUMBER_ID + symbol;
					break;
			}

			if(GlobalParameters.IngameUIImageMap.ContainsKey(uvName))
				TextureAtlas.ChangeTexturePosition(TextureAtlas.GetObjectMaterial(digitPlanes[i]),
					GlobalParameters.IngameUIImageMap[uvName].position);
		}
	}
}
