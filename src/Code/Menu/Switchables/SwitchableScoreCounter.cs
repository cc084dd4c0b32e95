using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Counts the shown number from startScore to finalScore over timeToCount seconds, one GameObject
/// per digit. Zeros above the first non-zero digit are hidden, and index 0 always shows.
/// </summary>
public class SwitchableScoreCounter: Switchable
{
	public List<GameObject> scoreDigits;
  private List<Material> scoreDigitMaterials = new List<Material>();

	public int startScore;
  public int finalScore;
  public float timeToCount;
  public bool displayPlus = false;
  private float passedAnimationTime;
  private bool[] digitActive;

	void Awake()
	{
		//Store object material of every digit
		//Set all digits to be disabled
		scoreDigitMaterials.Clear();
		foreach(GameObject go in scoreDigits)
		{
			scoreDigitMaterials.Add(TextureAtlas.GetObjectMaterial(go));
			go.active=false;
		}
		// Sized once, so scoreDigits must not change length after Awake.
		this.digitActive = new bool[scoreDigits.Count];
	}

	/// <summary>
	/// Called when the switchable is entered.
	/// </summary>
	public override void Enter()
	{
		passedAnimationTime=0.0f;
		//set digit textures
    UpdateDigitMaterial(startScore);
	}

	/// <summary>
	/// Updates the score counter.
	/// </summary>
	public override void TriggerUpdate()
	{
		passedAnimationTime+=Time.deltaTime;
		
		// Example: 0 to 500 over 2 s shows 125 after 0.5 s.
		float currentScore = Mathf.Lerp(startScore,finalScore,Mathf.Min(1.0f,passedAnimationTime/timeToCount));
		
		UpdateDigitMaterial(currentScore);
		
		// The final value is drawn on the same frame before Exit.
		if(passedAnimationTime>timeToCount)
			Exit();
	}

	/// <summary>
	/// Updates the digit material to display given score.
	/// </summary>
	/// <param name="score">
	/// Score to display. This is casted down to int.
	/// </param>
	private void UpdateDigitMaterial(float score)
	{
		bool initialOccurence=false;
		for(int i=scoreDigitMaterials.Count-1;i>=0;i--)
		{
			//Check if number would occur as '0' however previous number was non zero (0005 will occur as 5)
			if(!initialOccurence)
			{
				// Scanning from the highest index down, digits stay hidden until the first
				// non-zero one or index 0.
				digitActive[i]=NumberFunctions.GetDigit(i, (int)score)!=0||i==0;
				if(digitActive[i])
				{
					initialOccurence=true;
					// The plus goes into the slot just above the highest shown digit, if that slot
					// exists. Example: three slots and 42 show "+42".
					if(displayPlus&&i<(scoreDigitMaterials.Count-1))
					{
						if(GlobalParameters.IngameUIImageMap.ContainsKey("char_plus"))
						{
							TextureAtlas.ChangeTexturePosition(scoreDigitMaterials[i+1],
								GlobalParameters.IngameUIImageMap["char_plus"].position);
							digitActive[i+1]=true;
						}
					}
				}
			}
			
			if(initialOccurence)
			{
				// If the "num" key is missing, the old texture stays but the digit is still shown.
				string digitUVIndex="num"+NumberFunctions.GetDigit(i, (int)score).ToString();
				if(GlobalParameters.IngameUIImageMap.ContainsKey(digitUVIndex))
					TextureAtlas.ChangeTexturePosition(
						scoreDigitMaterials[i],
						GlobalParameters.IngameUIImageMap[digitUVIndex].position);
				digitActive[i]=true;
			}
		}
		
		for(int i=0;i<digitActive.Length;i++)
		{
			// Only objects whose state differs are toggled.
			if(scoreDigits[i].active!=digitActive[i])
				scoreDigits[i].active = digitActive[i];
		}
	}
}
