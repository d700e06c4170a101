/*
 * Drives the demo's event screen and dashboard through a test UI harness that moves time forward
 * and feeds in mouse input. Each animation is run by stepping fixed time slices until it settles,
 * and then element positions, sizes and opacities are compared with their resting values.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using RensaRio.Gui.Demo.DemoScreens;
using RensaRio.Gui.Demo.Xbox;
using RensaRio.Gui.Elements;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Demo
{
    public class DemoTests
    {
        /// <summary>
        /// Moves time forward in 50 ms slices and rounds up to whole slices, so 330 ms would run
        /// seven steps, or 350 ms.
        /// </summary>
        private static void Run(UiHarness ui, int milliseconds)
        {
            for (int time = 0; time < milliseconds; time += 50)
                ui.Step(50);
        }

        /// <summary>
        /// Positions are compared to two decimal places.
        /// </summary>
        private static void AssertAt(UiElement element, float x, float y)
        {
            Assert.Equal(x, element.Left, 2);
            Assert.Equal(y, element.Top, 2);
        }

        [Fact]
        public void EventScreenRowsTunnelThePressDifferently()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                EventScreen screen = new EventScreen(ui.Manager);
                // A step of zero length runs one update before any input is given.
                ui.Step(0);
                // Each row nests Panel1, Panel2 and Panel3; a P marks a panel that reports the
                // press with Panel3 as its target, so in row 0 all three see it, in row 1 only the
                // innermost does, and in row 2 only the outermost does.
                string[] expected = { "PPP", "--P", "P--" };

                for (int row = 0; row < 3; row++)
                {
                    UiElement panel1 = screen.Panel.Elements[row];
                    UiElement[] panels = { panel1, panel1.Elements[0], panel1.Elements[0].Elements[0] };

                    // Rows are 130 pixels apart, and the point (40, 35 + 130·row) reaches the
                    // innermost panel of each row.
                    ui.Mouse(40, 35 + row * 130, true);
                    for (int i = 0; i < 3; i++)
                        Assert.Equal(expected[row][i] == 'P' ? "Panel" + (i + 1) + " Pressed Target=Panel3" : "Panel" + (i + 1), panels[i].Text);

                    ui.Mouse(40, 35 + row * 130, false);
                    // Releasing the button gives every panel back its plain name.
                    Assert.Equal(new[] { "Panel1", "Panel2", "Panel3" }, panels.Select(p => p.Text));
                }
            });
        }

        [Fact]
        public void DashboardMenuFadesPreviewsAndSlidesLabelsToTheirSlots()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiPanel screen = new UiPanel();
                ui.Manager.Elements.Add(screen);
                DashboardMenu menu = new DashboardMenu(screen);
                foreach (string entry in new[] { "Games", "Media", "System" })
                    menu.AddEntry(entry);
                UiLabel[] labels = menu.Elements.OfType<UiLabel>().ToArray();
                DashboardPreview[] previews = menu.Elements.OfType<DashboardPreview>().ToArray();
                Run(ui, 300);

                // With entry 0 selected, only preview 0 is opaque, and the labels rest 30 pixels
                // apart at 240, 210 and 270.
                Assert.Equal(new[] { 1f, 0f, 0f }, previews.Select(p => p.Opacity));
                AssertAt(labels[2], 0, 270);
                AssertAt(labels[0], 0, 240);
                AssertAt(labels[1], 0, 210);
                Assert.Equal(new[] { 0.8f, 0.6f, 0f }, labels.Select(l => l.Opacity).ToArray(), new FloatComparer());

                menu.ShiftNext();
                Run(ui, 300);
                // ShiftNext selects the next entry and moves each label to the next slot down: 240
                // to 270, 210 to 240, and 270 round to 210.
                Assert.Same(previews[1], menu.SelectedItem);
                Assert.Equal(new[] { 0f, 1f, 0f }, previews.Select(p => p.Opacity));
                AssertAt(labels[0], 0, 270);
                AssertAt(labels[1], 0, 240);
                AssertAt(labels[2], 0, 210);

                menu.ShiftPrev();
                menu.ShiftPrev();
                Run(ui, 300);
                // Two ShiftPrev calls starting from index 1 wrap past 0 to index 2 when there are
                // three entries.
                Assert.Equal(2, menu.SelectedIndex);
                Assert.Equal(new[] { 0f, 0f, 1f }, previews.Select(p => p.Opacity));
            });
        }

        private class FloatComparer : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) { return System.Math.Abs(a - b) < 0.001f; }
            /// <summary>
            /// A constant hash sends every comparison on to the tolerance check in Equals.
            /// </summary>
            public int GetHashCode(float value) { return 0; }
        }

        [Fact]
        public void DashboardPreviewShiftsBouncesHitsAndReturns()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiPanel screen = new UiPanel();
                ui.Manager.Elements.Add(screen);
                DashboardPreview preview = new DashboardMenu(screen).AddEntry("Games");
                UiPanel[] tiles = { preview.AddItem(), preview.AddItem(), preview.AddItem() };
                Run(ui, 300);

                // At rest the selected tile is scaled by 1.15 and moved slightly, while the other
                // tiles sit 342 pixels apart at their base size of 340×260.
                AssertAt(tiles[0], -2.3f, -19.499996f);
                Assert.Equal(new Vector2(340, 260) * 1.15f, tiles[0].Size);
                AssertAt(tiles[1], 342, 0);
                AssertAt(tiles[2], 684, 0);

                preview.ShiftNext();
                preview.ShiftNext();
                Run(ui, 300);
                Assert.Same(tiles[2], preview.SelectedItem);
                // After two shifts the strip has moved by two 342-pixel spacings, and the first
                // tile, no longer selected, is back at its base size.
                AssertAt(tiles[0], -684, 0);
                AssertAt(tiles[2], -2.3f, -19.499996f);
                Assert.Equal(new Vector2(340, 260), tiles[0].Size);

                // Shifting past the last tile keeps index 2 and plays a bounce instead: after 100
                // ms tile 1 is 85 pixels past its slot, and after 300 ms it is back in place with
                // no controllers left.
                preview.ShiftNext();
                Assert.Equal(2, preview.SelectedIndex);
                Run(ui, 100);
                AssertAt(tiles[1], -342 - 85, 0);
                Run(ui, 200);
                AssertAt(tiles[1], -342, 0);
                AssertAt(tiles[2], 0, -19.499996f);
                Assert.Empty(tiles[1].Controllers);

                // Hit doubles the selected tile to 680×520 and fades every tile to 0; Return then
                // brings back the earlier layout and full opacity.
                preview.Hit();
                Run(ui, 550);
                AssertAt(tiles[2], -4, -130);
                Assert.Equal(new Vector2(680, 520), tiles[2].Size);
                AssertAt(tiles[0], 0, 0);
                Assert.All(tiles, t => Assert.Equal(0f, t.Opacity));

                preview.Return();
                Run(ui, 300);
                AssertAt(tiles[2], -2.3f, -19.499996f);
                AssertAt(tiles[0], -684, 0);
                Assert.All(tiles, t => Assert.Equal(1f, t.Opacity));
            });
        }
    }
}
