/// <summary>
/// Holds one queued popup: its text, icon sprite name, icon spin flag, whether it holds until the
/// next message, and an optional goal whose stars are awarded when it shows.
/// </summary>
public class PopupMessageItem {
	
	public string Message;
	public string Icon;
	public bool RotateIcon;
	public bool WaitUntilNextMessage;
	public Goal TheGoal;
	
	public PopupMessageItem(string theMessage, string theIcon, bool theRotateIcon, bool theWaitUntilNextMessage, Goal theGoal) {
		Message = theMessage;
		Icon = theIcon;
		RotateIcon = theRotateIcon;
		WaitUntilNextMessage = theWaitUntilNextMessage;
		TheGoal = theGoal;
	}
}
