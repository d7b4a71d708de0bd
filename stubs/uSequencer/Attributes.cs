// Stand-in for uSequencer's event attributes: plain, written from this project's callers.
// They name an event in uSequencer's editor menu; nothing reads them at run time.
public class USequencerEventAttribute : System.Attribute
{
    public USequencerEventAttribute(string path) { }
}

public class USequencerFriendlyNameAttribute : System.Attribute
{
    public USequencerFriendlyNameAttribute(string name) { }
}
