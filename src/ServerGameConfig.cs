/// <summary>
/// t_anything ids read by Player.
/// </summary>
public enum ServerGameConfig
{
    RoleUndeadTime = 1
}
