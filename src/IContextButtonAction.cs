/// <summary>
/// Contract for an action run when a context button is pressed.
/// </summary>
public interface IContextButtonAction {
	void DoAction();
}
