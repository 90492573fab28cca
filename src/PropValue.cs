using System.Collections.Generic;

/// <summary>
/// A list of items with their amounts, as a table cell "id:count,id:count" holds them; id[i] goes
/// with count[i].
/// </summary>
public class PropValue
{
    public List<string> id = new List<string>();
    public List<string> count = new List<string>();
}
