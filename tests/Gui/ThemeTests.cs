/*
 * Loads the theme that ThemeBuilder compiles through a ContentManager and checks its font, sprites
 * and element states, the nine-tile UiRectangle maths, and real drawing into a render target.
 * Render draws the whole UiManager into a 100 x 50 target cleared to transparent and returns its
 * pixels row by row, so pixel (x, y) sits at y * 100 + x. The drawing tests read single pixels to
 * tell which theme state, text, progress fill and mouse cursor were drawn.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Gui;
using RensaRio.Gui.Elements;
using RensaRio.Gui.Layout;
using RensaRio.Gui.Theming;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Gui
{
    public class ThemeTests
    {
        private static UiTheme LoadTheme(Game game)
        {
            // ThemeBuilder.Build supplies the content root folder, and the asset is named Theme.
            return new ContentManager(game.Services, ThemeBuilder.Build()).Load<UiTheme>("Theme");
        }

        [Fact]
        public void CompiledThemeLoadsThroughTheContentManager()
        {
            GameThread.Run(game =>
            {
                UiTheme theme = LoadTheme(game);
                Assert.Equal("main", theme.Font.Name);
                Assert.Equal(480000, theme.Font.Resolution);
                Assert.True(theme.Font.Font.MeasureString("AB").X > 0);

                // Sprite and state names match regardless of case: FOUR, six and Down are all
                // found, while the state keys are stored in lower case.
                UiThemeSprite four = theme.GetSprite("FOUR");
                Assert.Equal(new Rectangle(7, 1, 8, 8), four.Rectangle.GetArea());
                Assert.Equal(1024, four.Texture.Width);
                // The sprites share a single texture, 1024 wide.
                Assert.Same(four.Texture, theme.GetSprite("six").Texture);
                Color[] pixel = new Color[1];
                four.Texture.GetData(0, new Rectangle(7, 1, 1, 1), pixel, 0, 1);
                Assert.Equal(Color.Red, pixel[0]);

                UiThemeElement button = theme.GetElement("Button");
                Assert.Equal(786432, button.Resolution);
                Assert.Equal(new[] { "normal", "hover", "down", "checked" }, button.States.Keys);
                Assert.Equal(new Rectangle(1, 1, 4, 6), button.GetState("Down").Rectangle.GetArea());
                // An element the theme does not define returns null.
                Assert.Null(theme.GetElement("Panel"));
            });
        }

        [Fact]
        public void UiRectangleCutsNineTilesAndPlacesThemOnAnArea()
        {
            UiRectangle source = new UiRectangle(new Rectangle(10, 20, 2, 3), new Rectangle(16, 27, 4, 1));
            // The first rectangle is the top-left tile and the second the bottom-right; the other
            // seven fill the gaps. So the top-middle tile runs from X 12 to 16, the centre from Y
            // 23 to 27, and the area reaches (20, 28).
            Assert.Equal(9, source.Length);
            Assert.Equal(new Rectangle(10, 20, 2, 3), source[0]);
            Assert.Equal(new Rectangle(12, 20, 4, 3), source[1]);
            Assert.Equal(new Rectangle(12, 23, 4, 4), source[4]);
            Assert.Equal(new Rectangle(16, 27, 4, 1), source[8]);
            Assert.Equal(new Rectangle(10, 20, 10, 8), source.GetArea());

            // UiRectangle is copied on assignment, so SetArea changes only target and the two end
            // up different.
            UiRectangle target = source;
            // SetArea grows the area by the padding to (95, 95, 60, 50) and keeps each corner's
            // size. The centre becomes 60 - 2 - 4 by 50 - 3 - 1, and the bottom-right tile ends at
            // (155, 145).
            target.SetArea(new Rectangle(100, 100, 50, 40), new UiPadding(5));
            Assert.Equal(new Rectangle(95, 95, 60, 50), target.GetArea());
            Assert.Equal(new Rectangle(95, 95, 2, 3), target[0]);
            Assert.Equal(new Rectangle(97, 98, 54, 46), target[4]);
            Assert.Equal(new Rectangle(151, 144, 4, 1), target[8]);
            Assert.True(target != source);
            // Zero-size corners at (0, 0) and (8, 8) leave the whole 8 x 8 square to the centre
            // tile.
            Assert.Equal(new Rectangle(0, 0, 8, 8), new UiRectangle(Rectangle.Empty, new Rectangle(8, 8, 0, 0))[4]);

            // Target keeps the given area, while TargetExtended adds Extent on every side.
            UiVisualLayer layer = new UiVisualLayer { Extent = new UiPadding(5) };
            layer.SetTargetArea(new Rectangle(100, 160, 30, 30));
            Assert.Equal(new Rectangle(100, 160, 30, 30), layer.Target.GetArea());
            Assert.Equal(new Rectangle(95, 155, 40, 40), layer.TargetExtended.GetArea());
        }

        private static Color[] Render(Game game, UiHarness ui)
        {
            RenderTarget2D target = new RenderTarget2D(game.GraphicsDevice, 100, 50);
            game.GraphicsDevice.SetRenderTarget(target);
            game.GraphicsDevice.Clear(Color.Transparent);
            ui.Manager.Draw(new GameTime());
            game.GraphicsDevice.SetRenderTarget(null);
            Color[] pixels = new Color[100 * 50];
            target.GetData(pixels);
            target.Dispose();
            return pixels;
        }

        [Fact]
        public void ElementsDrawTheirThemeStateTextProgressAndTheCursor()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                ui.Manager.Theme = LoadTheme(game);
                UiPanel button = new UiPanel { ElementName = "Button", Left = 10, Top = 10, Width = 20, Height = 20 };
                UiLabel label = new UiLabel { Text = "HI", Left = 40, Width = 20, Height = 20 };
                UiProgressBar bar = new UiProgressBar { ElementName = "button", Top = 40, Width = 40, Height = 10, Value = 0.5f };
                foreach (UiElement element in new UiElement[] { button, label, bar })
                    ui.Manager.Elements.Add(element);
                // The mouse rests near the bottom-right corner, so the drawn cursor touches none
                // of the checked pixels except the one at (96, 46).
                ui.Mouse(95, 45, false);

                Color[] pixels = Render(game, ui);
                // The Button theme's normal state draws red inside the button at (15, 15) and
                // nothing outside it at (5, 5). The label's text draws at least one visible pixel
                // in its 20 x 20 box at X 40.
                Assert.Equal(Color.Red, pixels[15 * 100 + 15]);
                Assert.Equal(Color.Transparent, pixels[5 * 100 + 5]);
                Assert.Contains(Enumerable.Range(0, 20 * 20).Select(i => pixels[(i / 20) * 100 + 40 + i % 20]), c => c.A > 0);
                // At half value the bar fills only its left half: red at X 10 and transparent at X
                // 30 of its 40 width. Its ElementName button picks up the theme's Button element.
                Assert.Equal(Color.Red, pixels[45 * 100 + 10]);
                Assert.Equal(Color.Transparent, pixels[45 * 100 + 30]);
                // The cursor is drawn blue just past the mouse position.
                Assert.Equal(Color.Blue, pixels[46 * 100 + 96]);

                button.Style.State = UiVisualState.Down;
                button.Opacity = 0.5f;
                pixels = Render(game, ui);
                // The Down state draws blue. At opacity 0.5 the expected colour has blue and alpha
                // both at 128, and the comparer allows an off-by-one per channel for rounding.
                Assert.Equal(new Color(0, 0, 128, 128).PackedValue, pixels[15 * 100 + 15].PackedValue, new ToleranceComparer());

                label.Text = string.Empty;
                // Empty text and no element name draw nothing.
                button.ElementName = null;
                pixels = Render(game, ui);
                Assert.Equal(Color.Transparent, pixels[15 * 100 + 15]);
                Assert.DoesNotContain(Enumerable.Range(0, 20 * 20).Select(i => pixels[(i / 20) * 100 + 40 + i % 20]), c => c.A > 0);

                bar.Value = 0;
                // At value 0 the bar's rows 40 to 49 stay empty; columns from 90 on are skipped
                // because the cursor is drawn there.
                Assert.DoesNotContain(Render(game, ui).Skip(40 * 100).Take(10 * 100).Where((c, i) => i % 100 < 90), c => c.A > 0);
            });
        }

        /// <summary>
        /// Compares packed colours byte by byte, allowing each of the four channels to differ by at
        /// most 1.
        /// </summary>
        private class ToleranceComparer : System.Collections.Generic.IEqualityComparer<uint>
        {
            public bool Equals(uint a, uint b)
            {
                return Enumerable.Range(0, 4).All(i => Math.Abs((int)((a >> (8 * i)) & 255) - (int)((b >> (8 * i)) & 255)) <= 1);
            }
            /// <summary>
            /// The hash is constant because values that count as equal here may differ in their
            /// bits.
            /// </summary>
            public int GetHashCode(uint value) { return 0; }
        }

        [Fact]
        public void CheckedCheckBoxDrawsTheCheckedStateOverItsOwn()
        {
            GameThread.Run(game =>
            {
                UiHarness ui = new UiHarness(game);
                ui.Manager.Theme = LoadTheme(game);
                UiCheckBox check = new UiCheckBox { ElementName = "Button", Width = 20, Height = 20 };
                ui.Manager.Elements.Add(check);
                ui.Mouse(95, 45, false);
                // Unchecked, the box draws the red normal state; once checked, it draws the blue
                // checked state over it.
                Assert.Equal(Color.Red, Render(game, ui)[10 * 100 + 10]);
                check.Checked = true;
                Assert.Equal(Color.Blue, Render(game, ui)[10 * 100 + 10]);
            });
        }
    }
}
