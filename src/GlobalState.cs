/// <summary>
/// Static stack of ten state slots; pushes start at slot 1, so CurrentState reads NONE until the
/// first push.
/// </summary>
public class GlobalState {

	static State[] stack = new State[10];
	static int index = 0;
	public static State CurrentState() {
		return stack[index];
	}

	public static void PushState(State state) {
		stack [++index] = state;
	}

	public static void PopState() {
		index--;
	}

	public enum State {
		NONE,
		GAME,
		CHARACTER_SHOP,
		GAME_OVER,
		HOME
	}
}
