/*
 * Records a level's best results: fastest time, highest score, best badge and whether all major
 * collectibles were taken.
 */
using System;

public class HighScore
{	
    public enum Badge { BRONZE, SILVER, GOLD } 
	
	public HighScore ()
	{
		// Int32.MaxValue makes any recorded time smaller than the default.
		FastestTime = Int32.MaxValue;
		HighestScore = 0;
        BestBadge = Badge.BRONZE;
        SelectedAllMajorCollectibles = false;
	}
	
	public HighScore (int time, int score, Badge badge, bool selectedAllMajorCollectibles)
	{
		FastestTime = time;
		HighestScore = score;
	    BestBadge = badge;
		SelectedAllMajorCollectibles =  selectedAllMajorCollectibles;
	}
	
	public int FastestTime{ get; set; }
	public int HighestScore{ get; set; }
    public Badge BestBadge { get; set; }
    public bool SelectedAllMajorCollectibles { get; set; }
}
