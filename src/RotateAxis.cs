/// <summary>
/// Names the three axes x, y and z, valued 0, 1 and 2.
/// </summary>
public enum RotateAxis
{
    x,
    y,
    z
}
