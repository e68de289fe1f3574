/// <summary>
/// Carries one PlayerInfo, stored by the constructor.
/// </summary>
public class LoadData
{
    public PlayerInfo PlayerInfo;

    public LoadData(PlayerInfo PlayerInfo)
    {
        this.PlayerInfo = PlayerInfo;
    }
}
