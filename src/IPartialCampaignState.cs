/// <summary>
/// Contract notified when campaign state is requested and after it has loaded.
/// </summary>
public interface IPartialCampaignState
{
	void OnCampaignStateRequested();
	void OnCampaignStateLoaded();
}
