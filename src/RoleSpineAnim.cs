/// <summary>
/// Player drag animations, as Weapon sets them (1 walk, 2 while a skill spins); walk names the clip.
/// </summary>
public enum RoleSpineAnim
{
    walk = 1,
    useSkill = 2
}
