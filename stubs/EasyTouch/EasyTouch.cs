// Stand-in for the EasyTouch plug-in: the gesture that the start hands to On_Swipe and the long
// tap messages, with the swipe's direction.
public class EasyTouch {
	public enum SwipeType { Left, Right, Up, Down }
}

public class Gesture {
	public EasyTouch.SwipeType swipe;
}
