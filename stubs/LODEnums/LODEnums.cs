// Stand-in for the LODEnums namespace: plain, written from this project's callers.
// src only writes `using LODEnums;` and uses nothing from it, but C# has no namespace without a type in it,
// so this one internal placeholder type makes the namespace exist.
namespace LODEnums
{
    internal class Placeholder { }
}
