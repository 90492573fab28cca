/// <summary>
/// An enum with the single member invalid, which is also its default value 0.
/// </summary>
public enum RoleActionState
{
    invalid
}
