/// <summary>
/// Loads the finishing screen
/// </summary>
public class SwitchableLoadFinishingScreen: Switchable
{
	/// <summary>
	/// Stays entered while the finishing screen is visible. TriggerUpdate exits once that screen
	/// deactivates itself.
	/// </summary>
	public override void Enter ()
	{
		//Finishscreen activate wrapper
		God.GOD.FinishingScreenObject.active=true;
	}
	
	/// <summary>
	/// Updates the finishing screen. Disables switchable if finishing screen is gone
	/// </summary>
	public override void TriggerUpdate ()
	{
		//Exit us if our finishing screen is inactive
		if(!God.GOD.FinishingScreenObject.active)
		{
			Exit ();
		}
	}
}
