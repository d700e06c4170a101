/*
 * Checks GuiSkin, which looks up a texture and per-state nine-tile rectangles by element name. One
 * test hand-writes an XNB file for GuiSkinReader, builds the texture it references with
 * ThemeBuilder into a fresh temporary folder, and loads both through a ContentManager. The other
 * fills a GuiSkin.RectangleCollection from text. Both check the lookup fallbacks: a missing
 * texture gives null, and a missing element or state gives the fallback passed in or a default
 * UiRectangle.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using RensaRio.Gui;
using RensaRio.Gui.Theming;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Gui
{
    public class GuiSkinTests
    {
        /// <summary>
        /// Writes an .xnb in GuiSkin's own format: one texture, referenced as the compiled red.xnb,
        /// and a Button element with two states.
        /// </summary>
        private static void WriteSkin(string path)
        {
            MemoryStream body = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(body);
            // Type readers listed in the order the body refers to them. In XNB a reader index of 0
            // means null, so index 1 is GuiSkinReader, 2 Int32Reader, 3 StringReader and 4
            // RectangleReader.
            string[] readers = { "RensaRio.Gui.GuiSkinReader, RensaRio.Gui", "Microsoft.Xna.Framework.Content.Int32Reader",
                "Microsoft.Xna.Framework.Content.StringReader", "Microsoft.Xna.Framework.Content.RectangleReader" };
            writer.Write7BitEncodedInt(readers.Length);
            foreach (string reader in readers)
            {
                writer.Write(reader);
                // Each reader name is followed by its version, 0 here.
                writer.Write(0);
            }
            // No shared resources; then the root object starts with reader index 1, GuiSkinReader.
            writer.Write7BitEncodedInt(0);
            writer.Write7BitEncodedInt(1);

            // Values that GuiSkinReader reads as typed objects are each prefixed with their reader
            // index.
            Action<int> integer = value => { writer.Write7BitEncodedInt(2); writer.Write(value); };
            Action<string> text = value => { writer.Write7BitEncodedInt(3); writer.Write(value); };
            Action<Rectangle> rectangle = value =>
            {
                writer.Write7BitEncodedInt(4);
                foreach (int i in new[] { value.X, value.Y, value.Width, value.Height })
                    writer.Write(i);
            };
            // One texture: its key boxes, then the asset name red, written as a bare string with
            // no reader index.
            integer(1);
            text("boxes");
            writer.Write("red");
            // One element, Button, using texture boxes, with two states. Each state is a name
            // followed by two rectangles, the first and last tiles of its nine-tile layout.
            integer(1);
            text("Button");
            text("boxes");
            integer(2);
            text("Default");
            rectangle(new Rectangle(0, 0, 2, 2));
            rectangle(new Rectangle(6, 6, 2, 2));
            text("Hover");
            // Hover uses zero-size corners, so its area is the 8 x 8 square between (0, 0) and (8,
            // 8).
            rectangle(new Rectangle(0, 0, 0, 0));
            rectangle(new Rectangle(8, 8, 0, 0));

            using (BinaryWriter file = new BinaryWriter(File.Create(path)))
            {
                // XNB header: magic, platform byte 'd', version 5 and flags 0, then the total file
                // size, which counts the 10 header bytes ahead of the body.
                file.Write(new[] { (byte)'X', (byte)'N', (byte)'B', (byte)'d', (byte)5, (byte)0 });
                file.Write((int)body.Length + 10);
                file.Write(body.ToArray());
            }
        }

        [Fact]
        public void GuiSkinLoadsThroughTheContentManager()
        {
            // A unique folder per run, so the built red.xnb and skin.xnb never meet files from
            // another run.
            string folder = Path.Combine(Path.GetTempPath(), "rensario-skin-" + Guid.NewGuid().ToString("N"));
            ThemeBuilder.CreateManager(folder).BuildContent(Path.Combine(ThemeBuilder.DataDirectory, "red.png"),
                Path.Combine(folder, "red.xnb"), "TextureImporter", "TextureProcessor", ThemeBuilder.ColorTextures());
            WriteSkin(Path.Combine(folder, "skin.xnb"));

            GameThread.Run(game =>
            {
                GuiSkin skin = new ContentManager(game.Services, folder).Load<GuiSkin>("skin");
                // Button's texture resolves through the boxes key to the built red image, which is
                // 8 pixels wide.
                Assert.Equal(8, skin.GetTexture("Button").Width);
                Assert.Null(skin.GetTexture("Missing"));

                UiRectangle fallback = new UiRectangle(new Rectangle(1, 1, 1, 1), new Rectangle(3, 3, 1, 1));
                Assert.True(skin.GetRectangle("Button", "Default") == new UiRectangle(new Rectangle(0, 0, 2, 2), new Rectangle(6, 6, 2, 2)));
                // Hover is found, so the fallback is ignored.
                Assert.Equal(new Rectangle(0, 0, 8, 8), skin.GetRectangle("Button", "Hover", fallback).GetArea());
                Assert.True(skin.GetRectangle("Button", "Missing", fallback) == fallback);
                Assert.True(skin.GetRectangle("Missing", "Hover", fallback) == fallback);
                // Without a fallback, a missing entry yields a default UiRectangle.
                Assert.True(skin.GetRectangle("Missing", "Hover") == new UiRectangle());
            });
        }

        [Fact]
        public void RectangleCollectionSetsRectanglesFromTextTexturesAndRemoves()
        {
            GuiSkin.RectangleCollection rectangles = new GuiSkin.RectangleCollection();
            // Four numbers give the area rectangle and eight give the two corner rectangles; any
            // other count leaves a default UiRectangle.
            rectangles.SetRectangle("Panel", "Default", "10 20 30 40");
            rectangles.SetRectangle("Panel", "Hover", "1 2 3 4 5 6 7 8");
            rectangles.SetRectangle("Panel", "Down", "1 2 3");
            rectangles.SetTexture("Panel", "boxes");

            Assert.Equal(new Rectangle(10, 20, 30, 40), rectangles.GetRectangle("Panel", "Default").GetArea());
            Assert.True(rectangles.GetRectangle("Panel", "Hover") == new UiRectangle(new Rectangle(1, 2, 3, 4), new Rectangle(5, 6, 7, 8)));
            Assert.True(rectangles.GetRectangle("Panel", "Down") == new UiRectangle());
            Assert.Equal("boxes", rectangles["Panel"].TextureName);
            // Remove reports true only when the state existed. The Panel entry stays, still
            // holding its other states.
            Assert.True(rectangles.Remove("Panel", "Default"));
            Assert.False(rectangles.Remove("Panel", "Default"));
            Assert.False(rectangles.Remove("Nothing", "Default"));
            Assert.True(rectangles.ContainsKey("Panel"));
        }
    }
}
