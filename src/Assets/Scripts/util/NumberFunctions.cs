using UnityEngine;

/* Contains general math functions.. could be in math.cs instead */
public static class NumberFunctions 
{
	/// <summary>
	/// Position 0 is the ones digit: GetDigit(2, 1234) returns 2. position must be 0 or more or the
	/// recursion never ends. Negative numbers give negative digits.
	/// </summary>
	public static int GetDigit(int position, int number)
	{
		if( position == 0 )
		{
			return number % 10;
		}
		
		return GetDigit(position - 1, number / 10);
	}
}
