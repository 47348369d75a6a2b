/// <summary>
/// The Before/After calls bracket each load that overwrites the shared dictionary.
/// </summary>
public interface IPartialGameState
{
	// bool that indicates if a key entry was consumed or not
	bool SetValue(int key, string value);

	string GetValue(int key);
	int GetKeyCount();
	string GetName();
	void OnPGSKilled(string name);

	// prepare the state before the dictionary is overwritten
	void BeforeGamestateLoaded();
	
	// handle the new state data after the dictionary is loaded
	void AfterGamestateLoaded();
}
