// A chain of touch subscribers (InputMgr.onTouchBegin): each callback is handed the touch in turn.
public class ChainOfCommand
{
	public delegate bool Callback(TouchRef touch);
}
