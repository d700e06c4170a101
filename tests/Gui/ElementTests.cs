/*
 * Clicks, holds and drags the mouse over buttons, check boxes, radio buttons, scroll bars and
 * menus through UiHarness, and checks their state and events. Tests that need a graphics device
 * run inside GameThread.Run, add their elements to ui.Manager.Elements and step the harness before
 * the first mouse action. Scroll bars are checked for step size, press-and-hold repeat, clamping
 * to 0..1 and renaming of their parts when turned horizontal. Menus are checked for where their
 * sub menus open and for keeping only one open.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using RensaRio.Gui;
using RensaRio.Gui.Elements;
using RensaRio.Gui.Layout;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Gui
{
    public class ElementTests
    {
        [Fact]
        public void ButtonCheckBoxAndRadioButtonReactToClicks()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiPanel group = new UiPanel { Width = 300, Height = 100 };
                ui.Manager.Elements.Add(group);
                UiButton button = new UiButton(group) { Width = 20, Height = 20 };
                UiCheckBox check = new UiCheckBox(group) { Left = 50, Width = 20, Height = 20 };
                UiRadioButton first = new UiRadioButton(group) { Left = 100, Width = 20, Height = 20 };
                UiRadioButton second = new UiRadioButton(group) { Left = 150, Width = 20, Height = 20 };
                int clicks = 0, changes = 0;
                button.Click += (sender, args) => clicks++;
                check.CheckedChanged += (sender, args) => changes++;
                ui.Step(0);

                // The button covers 0..20 on both axes, so (10, 10) hits it; the others sit at X
                // 50, 100 and 150.
                ui.Click(10, 10);
                Assert.Equal(1, clicks);

                ui.Click(60, 10);
                Assert.True(check.Checked);
                // Assigning the value it already has raises no CheckedChanged, so changes stays at
                // 1.
                check.Checked = true;
                Assert.Equal(1, changes);
                ui.Click(60, 10);
                Assert.False(check.Checked);
                Assert.Equal(2, changes);

                // No radio button in the group is checked until one is clicked.
                Assert.Null(UiRadioButton.GetChecked(group));
                ui.Click(110, 10);
                // Checking second clears first, which was created in the same group.
                ui.Click(160, 10);
                Assert.Same(second, UiRadioButton.GetChecked(group));
                Assert.False(first.Checked);
                // Clicking a radio button that is already checked leaves it checked rather than
                // toggling it off.
                ui.Click(160, 10);
                Assert.True(second.Checked);
            });
        }

        [Fact]
        public void ScrollBarButtonsStepAndRepeatWithinRange()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiScrollBar scroll = new UiScrollBar();
                ui.Manager.Elements.Add(scroll);
                List<object> senders = new List<object>();
                scroll.ValueChanged += (sender, args) => senders.Add(sender);
                ui.Step(0);

                // (12, 190) falls on the down button at the bottom of the default bar. One click
                // steps Value by 0.05, and ValueChanged passes the scroll bar itself as sender.
                ui.Click(12, 190);
                Assert.Equal(0.05f, scroll.Value, 5);
                Assert.Equal(new object[] { scroll }, senders);
                ui.Click(12, 10);
                // The second click at 0 is clamped and raises no event, so only two senders are
                // logged.
                ui.Click(12, 10);
                Assert.Equal(0f, scroll.Value);
                Assert.Equal(2, senders.Count);

                // Holding the down button: the press and the first 600 ms of held frames leave
                // Value at 0, then each further 30 ms frame adds one 0.05 step.
                ui.Mouse(12, 190, true);
                ui.Step(400);
                ui.Step(200);
                Assert.Equal(0f, scroll.Value);
                ui.Step(30);
                Assert.Equal(0.05f, scroll.Value, 5);
                ui.Step(30);
                Assert.Equal(0.10f, scroll.Value, 5);

                // From 0.98 the next repeated step is clamped to 1, and releasing the button adds
                // no step.
                scroll.Value = 0.98f;
                ui.Step(30);
                Assert.Equal(1f, scroll.Value);
                ui.Mouse(12, 190, false);
                Assert.Equal(1f, scroll.Value);
            });
        }

        [Fact]
        public void ScrollBarStyleRenamesAndReDocksItsParts()
        {
            UiScrollBar scroll = new UiScrollBar();
            // By default the parts carry the vertical names, and the up button is docked to the
            // top.
            Assert.Equal(new[] { "ScrollBarV", "ScrollBallV", "ButtonUp", "ButtonDown" },
                new[] { scroll.SlideBar.ElementName, scroll.SlideBar.Button.ElementName, scroll.ButtonUp.ElementName, scroll.ButtonDown.ElementName });
            Assert.Equal(UiDockStyles.Top, scroll.ButtonUp.Dock);

            // Switching to horizontal renames every part and re-docks the end buttons left and
            // right around a slide bar that fills the rest.
            scroll.BarStyle = UiOrientation.Horizontal;
            Assert.Equal(new[] { "ScrollBarH", "ScrollBallH", "ButtonLeft", "ButtonRight" },
                new[] { scroll.SlideBar.ElementName, scroll.SlideBar.Button.ElementName, scroll.ButtonUp.ElementName, scroll.ButtonDown.ElementName });
            Assert.Equal(new[] { UiDockStyles.Left, UiDockStyles.Right, UiDockStyles.Fill },
                new[] { scroll.ButtonUp.Dock, scroll.ButtonDown.Dock, scroll.SlideBar.Dock });
        }

        [Fact]
        public void DraggingTheSlideBarButtonSetsTheValue()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiScrollBar scroll = new UiScrollBar();
                ui.Manager.Elements.Add(scroll);
                ui.Step(0);
                ui.Step(0);

                // The press at Y 37 lands on the slide bar's ball, and dragging it down sets Value
                // in proportion, about 0.5 at Y 100.
                ui.Mouse(12, 37, true);
                ui.Mouse(12, 100, true);
                Assert.Equal(0.5f, scroll.Value, 3);
                // Dragging far past the end clamps Value to 1.
                ui.Mouse(12, 400, true);
                Assert.Equal(1f, scroll.Value);
                ui.Mouse(12, 400, false);
                // After release and a layout step, the 25 x 25 ball sits at Y 150, the bottom of
                // its track at Value 1.
                ui.Step(0);
                Assert.Equal(new Rectangle(0, 150, 25, 25), scroll.SlideBar.Button.Bounds.ToRectangle());
            });
        }

        [Fact]
        public void ProgressBarClampsAndMirrorsItsValue()
        {
            UiProgressBar bar = new UiProgressBar();
            int changes = 0;
            bar.ValueChanged += (sender, args) => changes++;
            // 1.4 is stored as 1 and copied into the progress style.
            bar.Value = 1.4f;
            Assert.Equal(1f, bar.Value);
            Assert.Equal(1f, ((UiVisualStyleProgress)bar.Style).Progress);
            bar.Value = -0.2f;
            Assert.Equal(0f, ((UiVisualStyleProgress)bar.Style).Progress);
            bar.Value = 0;
            // ValueChanged fired on all three assignments, including the last one, which left the
            // value at 0.
            Assert.Equal(3, changes);
        }

        [Fact]
        public void MenuItemsOpenOneSubMenuBelowOrBesideThem()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                UiMenuStrip strip = new UiMenuStrip();
                ui.Manager.Elements.Add(strip);
                UiMenuItem file = strip.AddMenuItem("File");
                UiMenuItem edit = strip.AddMenuItem("Edit");
                UiMenuItem open = file.SubMenu.AddMenuItem("Open");
                edit.SubMenu.AddMenuItem("Copy");
                ui.Step(0);

                // Clicking File opens its sub menu fully opaque just below the 20-high strip. The
                // 102 x 24 menu holds its 80 x 20 item inset 20 on the left and 2 on the other
                // sides.
                ui.Click(10, 10);
                Assert.True(file.SubMenu.Visible);
                Assert.Equal(1f, file.SubMenu.Opacity);
                Assert.Equal(new Rectangle(0, 20, 102, 24), file.SubMenu.Bounds.ToRectangle());
                Assert.Equal(new Rectangle(20, 22, 80, 20), open.Bounds.ToRectangle());
                // A click inside the open sub menu does not close it.
                ui.Click(10, 30);
                Assert.True(file.SubMenu.Visible);

                // The strip items are 80 wide, so (90, 10) is Edit. Opening Edit's menu at X 80
                // closes File's, and a second click on Edit closes it.
                ui.Click(90, 10);
                Assert.False(file.SubMenu.Visible);
                Assert.True(edit.SubMenu.Visible);
                Assert.Equal(80, edit.SubMenu.Bounds.X);
                ui.Click(90, 10);
                Assert.False(edit.SubMenu.Visible);

                UiContextMenu menu = new UiContextMenu { Left = 200, Top = 100, Width = 100, Height = 44 };
                ui.Manager.Elements.Add(menu);
                UiMenuItem more = menu.AddMenuItem("More");
                more.SubMenu.AddMenuItem("Less");
                ui.Step(0);
                // Inside a context menu the same 20 and 2 insets give the item (220, 102, 78, 20),
                // and its sub menu opens beside it at the item's right edge 298 and top 102.
                ui.Click(250, 110);
                Assert.True(more.SubMenu.Visible);
                Assert.Equal(new Rectangle(220, 102, 78, 20), more.Bounds.ToRectangle());
                Assert.Equal(new Vector2(298, 102), more.SubMenu.Bounds.Location);
            });
        }
    }
}
