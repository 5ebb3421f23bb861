/// <summary>
/// Three link indexes: Icebreaker 0, Laserbreaker 1, HackOLantern 2.
/// </summary>
public enum LinkIndex {
	Icebreaker, Laserbreaker, HackOLantern
}
