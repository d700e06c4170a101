/*
 * Lays out child panels in a horizontal row and animates which one is selected. AddItem places
 * each new panel one pitch further right and re-runs the layout. ShiftNext and ShiftPrev move the
 * index but clamp it at the ends, where ShiftError plays a short bounce instead of shifting. Hit
 * zooms the selected panel and fades everything out, and Return replays the normal layout. Each
 * layout places a panel by its distance from the selected index, so all panels move together.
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
    public class DashboardPreview : UiPanel
    {
        /// <summary>
        /// Resting panel size and gap; neighbouring panels sit WIDTH + SPACE = 342 px apart.
        /// </summary>
        private const int WIDTH = 340;
        private const int HEIGHT = 260;
        private const int SPACE = 2;

        public int SelectedIndex { get { return index; } }
        public UiElement SelectedItem
        {
            get
            {
                if (index >= 0 && index < Elements.Count) return Elements[index];
                return null;
            }
        }

        private int index = 0;

        public DashboardPreview(UiElement parent)
            : base(parent)
        {
            Initialize();
        }

        private void Initialize()
        {
            Height = 300;
            ElementName = null;
        }

        public UiPanel AddItem()
        {
            int p = Elements.Count;

            UiPanel panel = new UiPanel(this);
            panel.Width = WIDTH;
            panel.Height = HEIGHT;
            panel.Top = 0;
            // This uses the same pitch as the shift animations.
            panel.Left = p * (panel.Width + SPACE);
            panel.ElementName = "BackgroundWhite";
            panel.TextColor = Vector3.Zero;

            StartShift();

            return panel;
        }

        public void ShiftNext()
        {
            index += 1;
            // Clamps rather than wraps; with no children the index ends at -1 and ShiftError has
            // nothing to animate.
            if (index >= Elements.Count)
            {
                index = Elements.Count - 1;
                ShiftError();
            }
            else
            {
                StartShift();
            }
        }

        public void ShiftPrev()
        {
            index -= 1;
            if (index < 0)
            {
                index = 0;
                ShiftError();
            }
            else
            {
                StartShift();
            }
        }

        public void Hit()
        {
            StartHit();
        }

        /// <summary>
        /// StartShift calls FadeIn on every panel, which undoes the fade-outs started by Hit.
        /// </summary>
        public void Return()
        {
            StartShift();
        }

        private void ShiftError()
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                int delta = i - index;
                UiElement panel = Elements[i];

                // Pushes toward +x when the clamp left index at 0 (a move before the first panel)
                // and toward -x otherwise; with a single child both directions leave index at 0
                // and bounce right.
                int side = index == 0 ? 1 : -1;
                // (1 - 1.15) * 260 / 2 = -19.5, the same lift StartShift gives the selected panel,
                // so it bounces without dropping.
                float height = (1 - 1.15f) * HEIGHT / 2;
                if (i != index) height = 0;

                AnimatePosition a = new AnimatePosition(panel);
                panel.Controllers.Add(a);
                a.StartPosition = panel.Location;
                a.EndPosition = new Vector2(delta * (WIDTH + SPACE) + 85 * side, height);
                a.Duration = 100f;
                a.EaseFunction = EaseFunctions.BackOut;
                // Second leg of the bounce: when the 100 ms BackOut push of 85 px ends, this
                // handler starts a 100 ms SineOut return to the resting slot. Each handler removes
                // its own animation from the panel's Controllers.
                a.StopAnimation += delegate(AnimateComponent panelAnimation)
                {
                    panelAnimation.Target.Controllers.Remove(panelAnimation);
                    
                    AnimatePosition a2 = new AnimatePosition(panel);
                    panel.Controllers.Add(a2);
                    a2.StartPosition = new Vector2(delta * (WIDTH + SPACE) + 85 * side, height);
                    a2.EndPosition = new Vector2(delta * (WIDTH + SPACE), height);
                    a2.Duration = 100f;
                    a2.EaseFunction = EaseFunctions.SineOut;
                    a2.StopAnimation += delegate(AnimateComponent panelAnimation2)
                    {
                        panelAnimation2.Target.Controllers.Remove(panelAnimation2);
                    };
                    a2.Start();
                };
                a.Start();
            }
        }

        private void StartShift()
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                int delta = i - index;
                UiElement panel = Elements[i];

                // Selected panel is lifted 19.5 px, moved 2.3 px left and grown 15% to 391 x 299;
                // the others go to slot delta * 342 at y 0 and full size.
                if (delta == 0)
                {
                    float height = (1 - 1.15f) * HEIGHT / 2;
                    float x = delta * (WIDTH + SPACE) - 4 * 0.575f;
                    panel.SlideTo(new Vector2(x, height), 250);
                    panel.InflateTo(new Vector2(WIDTH, HEIGHT) * 1.15f, 250);
                    panel.FadeIn(250);
                }
                else
                {
                    panel.SlideTo(new Vector2(delta * (WIDTH + SPACE), 0), 250);
                    panel.InflateTo(new Vector2(WIDTH, HEIGHT), 250);
                    panel.FadeIn(250);
                }
            }
        }

        private void StartHit()
        {
            for (int i = 0; i < Elements.Count; i++)
            {
                int delta = i - index;
                UiElement panel = Elements[i];

                if (delta == 0)
                {
                    // Selected panel rises to -130, doubles to 680 x 520 and fades over 500 ms;
                    // the others slide to the origin and fade faster, in 150 ms.
                    float height = -130f;
                    float x = delta * (WIDTH + SPACE) - 4f;
                    panel.SlideTo(new Vector2(x, height), 250);
                    panel.InflateTo(new Vector2(WIDTH, HEIGHT) * 2f, 250);
                    panel.FadeOut(500);
                }
                else
                {
                    panel.SlideTo(Vector2.Zero, 250);
                    panel.InflateTo(new Vector2(WIDTH, HEIGHT), 250);
                    panel.FadeOut(150);
                }
            }
        }
    }
}
