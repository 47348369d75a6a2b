/// <summary>
/// Contract for picking a hero squad directly or stepping to the next or previous one.
/// </summary>
public interface IHeroSelector
{
	void SelectHero(Squad squad);
	void SelectNextHero();
	void SelectPreviousHero();
}
