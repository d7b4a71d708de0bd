// Stand-in for uSequencer's USequencerFSM namespace: plain, written from this project's callers.
// src only writes `using USequencerFSM;` and uses nothing from it, but C# has no namespace without a type in it,
// so this one internal placeholder type makes the namespace exist.
namespace USequencerFSM
{
    internal class Placeholder { }
}
