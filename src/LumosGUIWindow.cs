/// <summary>
/// Enumerates window identifiers; None comes first, numerically zero.
/// </summary>
public enum LumosGUIWindow {
	None,
	
	Achievements,
	Login,
	Leaderboards,
	Profile,
	Registration,
	ResetPassword,
	Scores,
	Settings
}
