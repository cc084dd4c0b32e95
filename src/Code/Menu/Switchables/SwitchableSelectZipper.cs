/// <summary>
/// Switches the Zipper which we can use
/// </summary>
public class SwitchableSelectZipper : Switchable
{
	public ZipperSkin.ZipperType zipperType;
	
	public override void Enter ()
	{
		// Only records the choice in GlobalParameters.
		GlobalParameters.CurrentZipperType=zipperType;
	}
}
