/// <summary>
/// Enums for the slot game: spin modes, machines, match direction, mini-game play state, music and
/// sound clips, login state, and the reel spin phase.
/// </summary>
public enum GameStatesTypes {
	NormalSpin = 0,
	AutoSpin = 1,
	FreeSpin = 2,
	MiniGame = 3,
	Disabled = 4,
}

public enum MachineType {
	/// <summary>
	/// None is -1 and numbering starts at 1, so no member has the value 0 that an unset MachineType
	/// field holds. TestOfCenterChild maps these members to four list entries in contiguous groups,
	/// so reordering or adding members means updating that switch.
	/// </summary>
	None = -1,
	Cleopatra = 1,
	Atlantis = 2,
	Classic = 3,
	Fairy = 4,
	WildSafari = 5,
	Vampire = 6,
	Geisha = 7,
	Gladiator = 8,
	Pirate = 9,
	Gold = 10,
	JungleMadness = 11,
	Mayan = 12,
	Unicorn = 13,
	IndianRichSpirit = 14,
	Buffalo = 15,
	KillerCats = 16,
	Gems = 17,
	SnowPrincess = 18,
	Dummy2 = 19,
}

public enum MatchDirection {
	Left = 0,
	Right = 1,
	Both = 2,
	Consecutive = 3,
}

public enum MiniGamePlayStatesTypes {
	Start = 0,
	Stop = 1,
}

public enum Music {
	Bonus_bgm1 = 0,
	LobbyMusic = 1,
	Pearl = 2,
	Creepy = 3,
	AncientSpin = 4,
	AncientSpin2 = 5,
	FairySpin = 6,
	FairySpin2 = 7,
	FairySpin3 = 8,
	NormalSpin3 = 9,
	HorrorSpin2 = 10,
	Cascade4 = 11,
	HorrorSpin = 12,
	/// <summary>
	/// NONE comes last, and its value of 13 equals the number of clips before it.
	/// </summary>
	NONE = 13,
}

public enum OnlineState {
	LOGGED_IN = 0,
	LOGGED_OUT = 1,
	LOGGING_IN = 2,
}

public enum SFX {
	Bet_Click = 0,
	Bonus_Select1 = 1,
	Bonus_Select2 = 2,
	Bonus_Select3 = 3,
	FreeSpinBonusWin2 = 4,
	Machine_Select = 5,
	WrongBonus_Corrected = 6,
	XpTravel = 7,
	ScatterFlash = 8,
	Ancient_SymbolWin1 = 9,
	CascadeFall2 = 10,
	RingLoop = 11,
	Jungle_HigherSymbol_Win = 12,
	LowerSymbolWin_Safari = 13,
	HorrorSymbol2 = 14,
	NewCollectBonus1 = 15,
	MagicalSymbol1 = 16,
	Snare2 = 17,
	Wheel_Spin6 = 18,
	ReelStop = 19,
	MagicSymbol2 = 20,
	HorroSymbol5 = 21,
	AnyJungleWin = 22,
	SingleReelStop2 = 23,
	FourOfKind = 24,
	FiveOfKind = 25,
	BigWin = 26,
	MegaWin = 27,
	UltimateWin = 28,
	WelcomeToSlot = 29,
	Congrats = 30,
	AwesomeDeal = 31,
	LevelUp = 32,
	FreeSpinBonusWin = 33,
	/// <summary>
	/// NONE comes last, and its value of 34 equals the number of effects before it.
	/// </summary>
	NONE = 34,
}

public enum SpinStatesTypes {
	None = 0,
	Idle = 1,
	Spinning = 2,
	SpinStopped = 3,
	AutoSpinning = 4,
	DisplayingPaylines = 5,
}
