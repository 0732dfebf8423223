/*
 * Declares plain enumerations used as named identifiers. There are three sets of interface ids
 * (screens, messages, windows), then a pair of animation-name sets for each creature kind and for
 * cards, with the second set of each pair named Loop. Each enumeration is Serializable and starts
 * with None, so None is 0 and is the default of any field of these types.
 */
using System;

[Serializable]
enum CommonGameInterfaces {
	None,
	Base,
	BaseBack,
	Credits,
	GenerateDeckBattle,
	RealBattle,
	GlobalMap
}

[Serializable]
enum MessageGameInterfaces {
	None,
	ComlicatedLoader,
	PauseMessage,
	LooseMessage,
	WinMessage,
	StarsMessage,
	Options,
	ExitToMenuAsk,
	TellNoBattleAbout,
	DisplayError,
	CorruptedFileError,
	ExitToSystemAsk,
	BattleMessage,
	ProfileCreate,
	ProfileRename,
	DeleteProfileAsk,
	TellExistingProfileAbout,
	Comics1,
	Comics2
}

[Serializable]
enum WindowGameInterfaces {
	None,
	Rating,
	Briefing,
	ProfileList,
	Library,
	NewCardsAndMobs,
	PauseMenu
}

[Serializable]
enum CreatureAnimations {
	None,
	Attack,
	Destroy,
	Hit,
	HitShort,
	Jump,
	Death
}

[Serializable]
enum CreatureLoopAnimations {
	None,
	Idle,
	IdleAttack,
	Walk,
	Run
}

[Serializable]
enum CreatureDwarfAnimations {
	None,
	Attack,
	Hit,
	HitShort,
	Death,
	DwarfToHeap,
	HeapToDwarf,
	HeapDeath
}

[Serializable]
enum CreatureDwarfLoopAnimations {
	None,
	Idle,
	IdleAttack,
	Walk,
	HeapIdle,
	HeapWalk
}

[Serializable]
enum CreatureJackPumpkinheadAnimations {
	None,
	Turn,
	Attack,
	AttackLeft,
	AttackRight,
	Hit,
	HitShort,
	Death
}

[Serializable]
enum CreatureJackPumpkinheadLoopAnimations {
	None,
	Idle,
	IdleAttack,
	Walk
}

[Serializable]
enum CreatureKingGnomeAnimations {
	None,
	Destroy,
	Attack,
	Hit,
	HitShort,
	Death
}

[Serializable]
enum CreatureKingGnomeLoopAnimations {
	None,
	Idle,
	IdleAttack,
	Walk
}

[Serializable]
enum CreaturePumpkinAnimations {
	None,
	Attack,
	Destroy,
	Hit,
	HitShort,
	Jump,
	Death
}

[Serializable]
enum CreaturePumpkinLoopAnimations {
	None,
	Idle,
	IdleAttack,
	Walk,
	Run
}

[Serializable]
enum CreatureDrevenAnimations {
	None,
	Attack,
	Cast,
	Hit,
	HitShort,
	Death
}

[Serializable]
enum CreatureDrevenLoopAnimations {
	None,
	Idle,
	IdleAttack,
	Walk
}

[Serializable]
enum CreatureFrogAnimations {
	None,
	Attack,
	AttackFrog,
	DeathFrog,
	Hit,
	HitShort,
	HitFrog,
	HitShortFrog,
	JumpFailFrog,
	Death
}

[Serializable]
enum CreatureFrogLoopAnimations {
	None,
	IdleFrog,
	IdleAttack,
	IdleAttackFrog,
	Walk,
	WalkFrog,
	RunFrog
}

[Serializable]
enum CardAnimations {
	None,
	Attack,
	Death,
	Down
}

[Serializable]
enum CardLoopAnimations {
	None,
	Idle,
	Digest
}
