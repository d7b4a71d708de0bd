// Stand-in for Spaghetti's SpaghettiMachine: plain, written from this project's callers.
//
// Graph format (TextAsset.text), one statement a line; blank lines and lines starting with # are skipped:
//   panel <id> <type> <x> <y> <w> <h>   starts a panel: any id word, its type (e.g. Start, Dialogue, Menu) and window rect
//   slot <label> <value>                 a data slot of the panel above; the value is the rest of the line and is read
//                                        as string, float, int or bool (true/false) by whichever GetData* asks
//   out <label> [<id> ...]               an output slot of the panel above, linked to the panels with these ids, in order
// Numbers use '.' for decimals. Links may point to panels further down. Example (a start and one line of dialogue):
//   panel 1 Start 0 0 100 40
//   out Next 2
//   panel 2 Dialogue 0 60 200 120
//   slot Character 3
//   slot Delay 0.5
//   slot Dialogue Hello there.
//   slot Voice Hello
//   slot LipSyncAnim
//   out Next
// GraphReader reads some slots without looking first: a line of dialogue needs Character, Dialogue, Voice and
// LipSyncAnim (empty for none), and a MenuItem or QuickMenuItem panel needs an "out Conditions" line.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Spaghetti
{
    public class SpaghettiMachine : MonoBehaviour
    {
        List<Panel> panels = new List<Panel>();

        public void LoadFromTextAsset(TextAsset asset)
        {
            panels = new List<Panel>();
            Dictionary<string, Panel> byId = new Dictionary<string, Panel>();
            Dictionary<Slot, string[]> links = new Dictionary<Slot, string[]>();
            Panel panel = null;
            foreach (string raw in asset.text.Split('\n'))
            {
                string line = raw.Trim();
                string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0 || line[0] == '#')
                    continue;
                switch (w[0])
                {
                    case "panel":
                        panel = new Panel(w[2], new Rect(Number(w[3]), Number(w[4]), Number(w[5]), Number(w[6])));
                        byId[w[1]] = panel;
                        panels.Add(panel);
                        break;
                    case "slot":
                        string[] parts = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
                        panel.Slots.Add(new Slot(w[1], parts.Length > 2 ? parts[2].Trim() : "", false));
                        break;
                    case "out":
                        Slot output = new Slot(w[1], "", true);
                        panel.Slots.Add(output);
                        links[output] = w[2..];
                        break;
                    default:
                        throw new FormatException("Unknown graph line: " + line);
                }
            }
            foreach (KeyValuePair<Slot, string[]> link in links)
                foreach (string id in link.Value)
                    link.Key.Connected.Add(byId[id]);
        }

        public Panel FindPanelByType(string type)
        {
            return panels.Find(p => p.GetPanelType() == type);
        }

        static float Number(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
