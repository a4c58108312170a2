/// <summary>
/// Whether a story NPC is waiting or talking to the player.
/// </summary>
public enum ENPCState {
	Idle,
	Talk
}
