// Stand-in for the game-social sign-in service (Game Center / Play Games): there is none on this platform, and what the
// game reports is kept in a list.
using System.Collections.Generic;

public class KxGameSocial
{
	public static KxGameSocial Instance = new KxGameSocial();
	public List<string> Reports = new List<string>();

	public bool HasGameCenter() { return false; }

	public void ReportAchievement(Goal goal, int percent) { Reports.Add("achievement " + goal.GameservicesID + " " + percent); }

	public void ReportScore() { Reports.Add("score " + Globals.options.StarsCount); }
}
