/// <summary>
/// Achievements numbered by declaration order, Boosh 0 to Unique 31; inserting a name renumbers
/// every later one.
/// </summary>
public enum AchievementIndex {
	Boosh, CorporateLadder, CorporateWarfare, Edgerunner, Fin, FinFin, Flatline,
	HD50, HD100, HD250, HD400, HD750, HD1000, HD2000, HD3000, HD4000, HD5000,
	HumbleBeginnings, Impossible, JackingIn, JumpingTheShark, Million, PayPal, Pipelining, Punchthrough,
	SCRED, ScriptKiddie, Shocking, SmashTheState, Spam, TotalDominance, Unique
}
