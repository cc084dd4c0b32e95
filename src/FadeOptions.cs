/// <summary>
/// Four fade modes, 0 to 3: a single fade or one fade then its opposite.
/// </summary>
public enum FadeOptions
{
	FADE_IN = 0,
	FADE_OUT = 1,
	FADE_IN_THEN_OUT = 2,
	FADE_OUT_THEN_IN = 3
}
