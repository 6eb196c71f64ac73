/// <summary>
/// Seven image slots, used as keys by UIMoreGame_Interface methods.
/// </summary>
public enum ImageType
{
	BG,
	Close,
	More,
	Start,
	Icon,
	GotIt,
	Shadow
}
