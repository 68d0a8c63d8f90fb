/// <summary>
/// Event kinds that EventManager listeners register for and posts announce.
/// </summary>
public enum EventType {
	LevelStart,
	LevelEnd,
	QuestPickup,
	PickupPhone,
	HeroesFound,
	BossDeath,
	ArenaEnd
}
