// Stand-in for Spaghetti's Slot: plain, written from this project's callers. SpaghettiMachine builds them.
using System.Collections.Generic;
using System.Globalization;

namespace Spaghetti
{
    public class Slot
    {
        readonly string label;
        readonly string data;
        internal readonly bool IsOutput;
        internal readonly List<Panel> Connected = new List<Panel>();

        internal Slot(string label, string data, bool isOutput)
        {
            this.label = label;
            this.data = data;
            IsOutput = isOutput;
        }

        public string GetLabel() { return label; }
        public string GetDataString() { return data; }
        public float GetDataFloat() { return float.Parse(data, CultureInfo.InvariantCulture); }
        public int GetDataInt() { return int.Parse(data, CultureInfo.InvariantCulture); }
        public bool GetDataBool() { return bool.Parse(data); }
        public int GetNumberOfConnectedSlots() { return Connected.Count; }

        // The i-th linked panel, or null when there is none (an unlinked Next ends a conversation).
        public Panel GetConnectedPanel(int i = 0) { return i < Connected.Count ? Connected[i] : null; }
    }
}
