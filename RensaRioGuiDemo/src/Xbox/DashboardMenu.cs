/*
 * Keeps a vertical, wrapping list of text labels paired one-to-one with preview panels, and
 * animates both whenever an entry is added or the selection moves. AddEntry appends a label and a
 * preview together, so position i in both lists belongs to the same entry. ShiftNext and ShiftPrev
 * change the shared index, and StartShift re-lays every label and fades in only the selected
 * preview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui.Animation;
using RensaRio.Gui.Controller;
using RensaRio.Gui.Elements;
using RensaRio.Gui.Layout;

namespace RensaRio.Gui.Demo.Xbox
{
    public class DashboardMenu : UiElement
    {
        /// <summary>
        /// Selected entry, starting at 0; with no entries ShiftPrev leaves it at -1, and
        /// SelectedItem then returns null.
        /// </summary>
        private int index;
        public int SelectedIndex { get { return index; } }
        public DashboardPreview SelectedItem
        {
            get
            {
                if (index >= 0 && index < preview.Count) return preview[index];
                return null;
            }
        }

        private List<UiLabel> labels = new List<UiLabel>();
        private List<DashboardPreview> preview = new List<DashboardPreview>();

        public DashboardMenu(UiElement parent) : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {

        }

        public DashboardPreview AddEntry(string text)
        {
            UiLabel uiLabel = new UiLabel(this);
            uiLabel.Text = text;
            uiLabel.Width = 200;
            uiLabel.Height = 30;

            uiLabel.TextColor = Vector3.Zero;

            labels.Add(uiLabel);

            DashboardPreview p = new DashboardPreview(this);
            p.Top = 300;
            p.Left = 0;
            p.Width = 800;
            p.Height = 300;
            preview.Add(p);

            StartShift();

            return p;
        }

        public void ShiftNext()
        {
            index += 1;
            // Wraps past the last entry back to the first, unlike DashboardPreview, which clamps
            // at the ends.
            if (index >= labels.Count) index = 0;
            StartShift();
        }
        public void ShiftPrev()
        {
            index -= 1;
            if (index < 0) index = labels.Count - 1;
            StartShift();
        }

        private void StartShift()
        {
            // i is a screen slot, not an entry: slot 0 holds the entry just before the selection
            // and slot 1 holds the selected one.
            for (int i = 0; i < labels.Count; i++)
            {
                if (i == index)
                {
                    preview[i].FadeIn(250);
                }
                else
                {
                    preview[i].FadeOut(250);
                }

                //Reorder the labels
                int j = i - 1 + index;
                // i - 1 + index lies between -1 and 2*Count - 2, so one wrap each way is enough;
                // e.g. with 4 entries and index 0, slot 0 shows label 3.
                if (j < 0) j += labels.Count;
                if (j >= labels.Count) j -= labels.Count;
                UiLabel label = labels[j];

                if (i == 0)
                {
                    label.FadeTo(0, 250);
                }
                else
                {
                    // Opacity drops by 0.2 per slot: slot 1 gets 0.8, slot 2 gets 0.6, and slot 5
                    // and above get 0.
                    float p = MathHelper.Clamp(5 - i, 0, 5) / 5f;
                    label.FadeTo(p, 250);
                }

                // Slots stack upward from y 300, where the previews start; with 30 px labels, slot
                // 0 sits at 270 and slot 1 at 240.
                label.SlideTo(new Vector2(0, 300 - (i + 1) * label.Height), 250);
            }
        }
    }
}
