// Stand-in for Spaghetti's Panel: plain, written from this project's callers. SpaghettiMachine builds them.
using System.Collections.Generic;
using UnityEngine;

namespace Spaghetti
{
    public class Panel
    {
        public Rect mWindowRect;
        readonly string type;
        internal readonly List<Slot> Slots = new List<Slot>();

        internal Panel(string type, Rect windowRect)
        {
            this.type = type;
            mWindowRect = windowRect;
        }

        public string GetPanelType() { return type; }
        public Slot[] GetSlots() { return Slots.ToArray(); }

        // Data slot with this label, or null.
        public Slot FindSlot(string label) { return Slots.Find(s => !s.IsOutput && s.GetLabel() == label); }

        // Output slot with this label, or null.
        public Slot FindOutputSlot(string label) { return Slots.Find(s => s.IsOutput && s.GetLabel() == label); }
    }
}
