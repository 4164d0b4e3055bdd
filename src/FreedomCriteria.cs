/// <summary>
/// Declares four enums whose members take implicit integer values counting up from zero in
/// declaration order, so inserting or reordering a member shifts every later value.
/// </summary>
public enum eAchievement
{
	Yankmaster,
	ThankYouSir,
	NoBoundaries,
	TheOldAndTheHopeless,
	SafeCitizen,
	PrettyGrossWoman,
	YouLoveThisGame,
	CheapskateLadykiller,
	SecretAgentMan,
	CreditWatch,
	SomethingToTell,
	HeyIsThisYours,
	YesYesYes,
	IsThatAllThereIs,
	ICanWalkTheWalk,
	IsThisSomething,
	FiscallyResponsible,
	WholeLottaShakin,
	OrderOfTheWhitePants,
	CableSvengali,
	ToolGrabber,
	ThatllDoPig,
	EnablerOfTheYear,
	LubberBand,
	NotWithMyWhale,
	MakingFriends,
	FrontierPharmacist,
	UnexpectedDiscoStud,
	WeWouldveBroughtAGift,
	LawAndOrder1,
	LawAndOrder2,
	HandyToHaveAround,
	DefyingPhysics,
	OhMyGod,
	UrineLuck,
	Busted,
	SwirlieSwanSong,
	NuclearCrotch,
	MuggerMayhem,
	RoadRash
}

public enum eAudioType { Default, BackgroundMusic, Ambiance, Music }

/// <summary>
/// NotApplicable is 0, the default for an unassigned field of this type; related members aren't
/// adjacent, so IntegerGreaterThan is 3 while IntegerEquals is 6.
/// </summary>
public enum eCheckVariableStatus { NotApplicable, BoolIsTrue, BoolIsFalse, IntegerGreaterThan, IntegerLessThan, StringIs, IntegerEquals, StringIsNot, IntegerNotEquals }

public enum eDialogueToggle { VoicedSubtitles, SubtitlesOnly, VoiceOnly }
