/// <summary>
/// Seven event kinds, numbered 0 to 6 in the order given.
/// </summary>
public enum FlurryEvent {
	tutorial,
	adShow,
	moreGamesClick,
	questClick,
	limetedOfferClick,
	rank,
	tableGuide,
}
