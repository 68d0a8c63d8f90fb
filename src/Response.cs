/// <summary>
/// Same order as ChatManager's tables, 0 Ignore through 6 DirkPic.
/// </summary>
public enum Response {
	Ignore,
	Charm,
	Seduce,
	BootyCall,
	Flaunt,
	Chill,
	DirkPic
}
