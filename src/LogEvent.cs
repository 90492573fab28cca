/// <summary>
/// Pairs an event name with one string parameter, both set at construction.
/// </summary>
class LogEvent
{
    public string eventName;
    public string param;

    public LogEvent(string eventName, string param)
    {
        this.eventName = eventName;
        this.param = param;
    }

}
