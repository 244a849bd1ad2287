/// <summary>
/// Seventeen scene identifiers, from Loading at 0 to SouvenirEnding at 16.
/// </summary>
public enum Scene{
	Loading,
	Top,
	RoomMain,
	RoomEntrance,
	RoomKitchen,
	Collection,
	Exchange,
	Tutorial,
	RoomFestival,
	Ending,
	Ending1,
	Ending2,
	FinalEnding,
	EndingRM,
	EndingRK,
	EndingRE,
	SouvenirEnding
}
