/// <summary>
/// Who controls a faction: the local player, AI, monsters or a remote PBM player.
/// </summary>
public enum eFactionType
{
    PLAYER,
    AI,
    MONSTER,
    REMOTE_PBM_PLAYER,
}
