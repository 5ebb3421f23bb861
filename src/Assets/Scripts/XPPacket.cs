using System;

// XP sent with SendMessage("AddXP"); ShareXP passes a share on to the other players.
[Serializable]
public class XPPacket {
	public int XP;
	public bool ShareXP;

	public XPPacket (int xp, bool share) {
		XP = xp;
		ShareXP = share;
	}
}
