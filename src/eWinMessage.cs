/// <summary>
/// MainWindow message sent when a run starts; MainWindow has no case for it.
/// </summary>
public enum eWinMessage
{
    pauseBtn = 5
}
