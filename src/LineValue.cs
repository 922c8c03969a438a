using System.Collections.Generic;

/// <summary>
/// One row of a data table: column tag to text. A missing column gives null.
/// </summary>
public class LineValue
{
    public string lineName;
    Dictionary<string, string> items = new Dictionary<string, string>();

    public void AddItem(string tag, string text)
    {
        items[tag] = text;
    }

    public string this[string tag]
    {
        get
        {
            string text;
            items.TryGetValue(tag, out text);
            return text;
        }
    }
}
