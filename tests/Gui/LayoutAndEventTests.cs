/*
 * Checks how UiManager lays out docked and aligned children and routes mouse input through nested
 * panels. Docked children take their sides of the parent's padded area in creation order, so an
 * element docked after Fill gets no space. Mouse presses tunnel from the outermost panel down to
 * the target and clicks bubble back up from it. Setting Handeled on either stops the route past
 * the handling panel.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RensaRio.Gui;
using RensaRio.Gui.Elements;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Gui
{
    public class LayoutAndEventTests
    {
        /// <summary>
        /// Creates the child under parent; the order of these calls is the order in which docking
        /// takes the sides.
        /// </summary>
        private static UiElement Child(UiElement parent, float width, float height, UiDockStyles dock = UiDockStyles.None)
        {
            return new UiElement(parent) { Width = width, Height = height, Dock = dock };
        }

        private static void AssertBounds(UiElement element, float x, float y, float width, float height)
        {
            Assert.Equal(new Rectangle((int)x, (int)y, (int)width, (int)height), element.Bounds.ToRectangle());
        }

        [Fact]
        public void DockingTakesTheSidesInCallOrderWithPaddingAndMargin()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                // Padding 5 leaves the inner area (15, 25, 190, 90).
                UiPanel panel = new UiPanel { Left = 10, Top = 20, Width = 200, Height = 100, Padding = new UiPadding(5) };
                ui.Manager.Elements.Add(panel);
                UiElement top = Child(panel, 0, 10, UiDockStyles.Top);
                // UiPadding order is top, bottom, left, right, so this is a 2 px bottom margin.
                // Everything docked after top starts at 25 + 10 + 2 = 37.
                top.Margin = new UiPadding(0, 2, 0, 0);
                UiElement bottom = Child(panel, 0, 20, UiDockStyles.Bottom);
                UiElement left = Child(panel, 30, 0, UiDockStyles.Left);
                UiElement right = Child(panel, 40, 0, UiDockStyles.Right);
                UiElement fill = Child(panel, 0, 0, UiDockStyles.Fill);
                // Docked after Fill, late finds no space left and gets zero width.
                UiElement late = Child(panel, 5, 5, UiDockStyles.Top);
                ui.Step(0);

                AssertBounds(panel, 10, 20, 200, 100);
                AssertBounds(top, 15, 25, 190, 10);
                AssertBounds(bottom, 15, 95, 190, 20);
                // left and right span from 37 down to the bottom dock's top at 95, so they are 58
                // high; fill takes the 120 between them.
                AssertBounds(left, 15, 37, 30, 58);
                AssertBounds(right, 165, 37, 40, 58);
                AssertBounds(fill, 45, 37, 120, 58);
                Assert.Equal(0, late.Bounds.Width);

                // Scale 2 doubles positions, sizes, padding and margin: top starts at 20 + 10 =
                // 30, and left at 40 + 10 + 20 + 4 = 74.
                ui.Manager.ElementScale = new Vector2(2);
                ui.Step(0);
                AssertBounds(panel, 20, 40, 400, 200);
                AssertBounds(top, 30, 50, 380, 20);
                AssertBounds(left, 30, 74, 60, 116);
            });
        }

        [Fact]
        public void AlignmentPlacesInsideAndOutsideTheParent()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiPanel panel = new UiPanel { Width = 200, Height = 100, Padding = new UiPadding(4), Margin = new UiPadding(6) };
                ui.Manager.Elements.Add(panel);
                UiElement middle = Child(panel, 50, 20);
                middle.Align = UiAlignStyle.MiddleCenter;
                UiElement bottomRight = Child(panel, 50, 20);
                bottomRight.Align = UiAlignStyle.Right | UiAlignStyle.Bottom;
                bottomRight.Margin = new UiPadding(8);
                UiElement below = Child(panel, 50, 20);
                below.Align = UiAlignStyle.Left | UiAlignStyle.OutsideBottom;
                UiElement beside = Child(panel, 50, 20);
                beside.Align = UiAlignStyle.Top | UiAlignStyle.OutsideRight;
                beside.Location = new Vector2(0, 3);
                UiElement free = Child(panel, 50, 20);
                free.Location = new Vector2(7, 9);
                ui.Step(0);

                // The panel sits at (0, 0), and middle centres in the full 200 x 100: (200 - 50) /
                // 2 = 75 and (100 - 20) / 2 = 40.
                AssertBounds(middle, 75, 40, 50, 20);
                // bottomRight keeps its margin of 8 from the right and bottom edges rather than
                // the panel's padding 4: 200 - 8 - 50 = 142 and 100 - 8 - 20 = 72.
                AssertBounds(bottomRight, 142, 72, 50, 20);
                // Left alignment uses the padding 4. OutsideBottom places below just past the
                // panel, at 100 plus the panel's margin 6.
                AssertBounds(below, 4, 106, 50, 20);
                // OutsideRight gives X 200 + 6. Top gives Y 4 from the padding, and Location adds
                // its 3 to reach 7.
                AssertBounds(beside, 206, 7, 50, 20);
                // Without Align, Location is used as given, with no padding added.
                AssertBounds(free, 7, 9, 50, 20);
            });
        }

        /// <summary>
        /// Three nested panels at the origin, 100, 50 and 20 square. Their handlers log each press
        /// and click as the kind followed by sender&gt;target.
        /// </summary>
        private class Tree
        {
            public UiPanel Outer, Middle, Inner;
            public List<string> Log = new List<string>();

            public Tree(UiManager manager)
            {
                Outer = new UiPanel { Name = "outer", Width = 100, Height = 100 };
                manager.Elements.Add(Outer);
                Middle = new UiPanel(Outer) { Name = "middle", Width = 50, Height = 50 };
                Inner = new UiPanel(Middle) { Name = "inner", Width = 20, Height = 20 };
                foreach (UiPanel panel in new[] { Outer, Middle, Inner })
                {
                    panel.MousePress += (sender, args) => Log.Add("press " + ((UiElement)sender).Name + ">" + args.Target.Name);
                    panel.Click += (sender, args) => Log.Add("click " + ((UiElement)sender).Name + ">" + args.Target.Name);
                }
            }
        }

        [Fact]
        public void PressTunnelsDownAndClickBubblesUpFromTheTarget()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                Tree tree = new Tree(ui.Manager);
                ui.Step(0);
                // The target is always the deepest panel under the mouse. Press handlers run outer
                // to inner, and click handlers run inner to outer.
                ui.Click(5, 5);
                Assert.Equal(new[] { "press outer>inner", "press middle>inner", "press inner>inner",
                    "click inner>inner", "click middle>inner", "click outer>inner" }, tree.Log);

                tree.Log.Clear();
                // (70, 70) lies outside middle, so only outer is hit.
                ui.Click(70, 70);
                Assert.Equal(new[] { "press outer>outer", "click outer>outer" }, tree.Log);

                tree.Log.Clear();
                // Pressing on inner and releasing over outer gives the presses but no click.
                ui.Mouse(5, 5, true);
                ui.Mouse(70, 70, false);
                Assert.Equal(new[] { "press outer>inner", "press middle>inner", "press inner>inner" }, tree.Log);
            });
        }

        [Fact]
        public void HandeledStopsThePressAndTheClick()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                Tree tree = new Tree(ui.Manager);
                // These handlers are added after the logging ones, so middle still logs before it
                // marks the event handled. The press then never reaches inner, and the click never
                // reaches outer.
                tree.Middle.MousePress += (sender, args) => args.Handeled = true;
                tree.Middle.Click += (sender, args) => args.Handeled = true;
                ui.Step(0);
                ui.Click(5, 5);
                Assert.Equal(new[] { "press outer>inner", "press middle>inner", "click inner>inner", "click middle>inner" }, tree.Log);
            });
        }

        [Fact]
        public void HoverAndPressSetTheStyleState()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                Tree tree = new Tree(ui.Manager);
                // Only the element under the mouse hovers, not its parents.
                ui.Mouse(5, 5, false);
                Assert.Equal(UiVisualState.Hover, tree.Inner.Style.State);
                Assert.Equal(UiVisualState.Normal, tree.Middle.Style.State);

                ui.Mouse(5, 5, true);
                Assert.Equal(UiVisualState.Down, tree.Inner.Style.State);
                // inner stays Down while the held mouse moves over outer, which shows Hover.
                ui.Mouse(70, 70, true);
                Assert.Equal(UiVisualState.Down, tree.Inner.Style.State);
                Assert.Equal(UiVisualState.Hover, tree.Outer.Style.State);

                ui.Mouse(70, 70, false);
                Assert.Equal(UiVisualState.Normal, tree.Inner.Style.State);
                // A hidden outer and its children get no hover.
                tree.Outer.Visible = false;
                ui.Mouse(5, 5, false);
                Assert.Equal(UiVisualState.Normal, tree.Outer.Style.State);
                Assert.Equal(UiVisualState.Normal, tree.Inner.Style.State);
            });
        }
    }
}
