/// <summary>
/// Pairs an event name with a single string parameter.
/// </summary>
class LogEvent
{
    public string eventName;
    public string params1;

    public LogEvent(string eventName, string params1)
    {
        this.eventName = eventName;
        this.params1 = params1;
    }

}
