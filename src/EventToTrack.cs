/*
 * One analytics event: its name, a deduplication tag, its parameters and a send-once flag.
 */
using System.Collections.Generic;
public class EventToTrack
{
    public string Event { get; set; }
    public string Tag { get; set; }
    public Dictionary<string, object> Parameters { get; set; }
    public bool Unique { get; set; }

}
