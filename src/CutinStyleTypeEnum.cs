/// <summary>
/// Cut-in style choices: none, left, right or middle, numbered 0 to 3.
/// </summary>
public enum CutinStyleTypeEnum {
		NONE,
		LEFT,
		RIGHT,
		MIDDLE
	}
