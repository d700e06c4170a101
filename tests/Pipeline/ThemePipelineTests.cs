/*
 * Tests for the theme content plug-in, in three stages: the importer reading a .uitheme file, the
 * processor packing its images onto a sheet, and the written .xnb. Most cases use the checked-in
 * theme in the data folder. Some write generated XML next to it so that texture and font paths
 * resolve the same way. Processing goes through a PipelineManager from ThemeBuilder, and each call
 * gets a fresh output folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using MonoGame.Framework.Content.Pipeline.Builder;
using RensaRio.Tests.Support;
using XnaGuiContentPipeline;
using Xunit;

namespace RensaRio.Tests.Pipeline
{
    public class ThemePipelineTests
    {
        /// <summary>
        /// Writes the XML under a unique name into the data folder so that relative texture and
        /// font paths resolve. The finally deletes the file even when use throws, as it does inside
        /// Assert.Throws.
        /// </summary>
        private static T WithThemeFile<T>(string xml, Func<string, T> use)
        {
            string file = Path.Combine(ThemeBuilder.DataDirectory, Guid.NewGuid().ToString("N") + ".uitheme");
            File.WriteAllText(file, xml);
            try
            {
                return use(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Runs only the importer, so no processor parameters or output folder are involved.
        /// </summary>
        private static UiThemeContent Import(string xml)
        {
            return WithThemeFile(xml, file => new UiThemeImporter().Import(file, null));
        }

        /// <summary>
        /// Imports and processes the file without writing an .xnb; each call gets its own temp
        /// folder so runs never share intermediate files.
        /// </summary>
        private static UiThemeContent Process(string file, OpaqueDataDictionary parameters)
        {
            string output = Path.Combine(Path.GetTempPath(), "rensario-process-" + Guid.NewGuid().ToString("N"));
            PipelineBuildEvent build = new PipelineBuildEvent
            {
                SourceFile = file,
                DestFile = Path.Combine(output, "Theme.xnb"),
                Importer = "UiThemeImporter",
                Processor = "UiThemeProcessor",
                Parameters = parameters,
            };
            return (UiThemeContent)ThemeBuilder.CreateManager(output).ProcessContent(build);
        }

        /// <summary>
        /// Builds a minimal theme with one texture named red and one font; sprites must be a whole
        /// Sprites element or empty, and font can be swapped to test resolution parsing.
        /// </summary>
        private static string Theme(string sprites, string elements, string font = "<Font name='f'>font.spritefont</Font>")
        {
            return "<Theme><Textures><Texture name='red'>red.png</Texture></Textures><Fonts>" + font + "</Fonts>"
                + sprites + "<Elements>" + elements + "</Elements></Theme>";
        }

        /// <summary>
        /// A tiled rectangle is checked through its top-left and bottom-right corner rectangles
        /// only.
        /// </summary>
        private static void AssertRectangles(TiledRectangleContent content, Rectangle first, Rectangle second)
        {
            Assert.Equal(first, content.TopLeft);
            Assert.Equal(second, content.BottomRight);
        }

        [Fact]
        public void ImportReadsTexturesFontsSpritesAndElements()
        {
            UiThemeContent theme = new UiThemeImporter().Import(Path.Combine(ThemeBuilder.DataDirectory, "theme.uitheme"), null);

            ThemeFontContent font = Assert.Single(theme.Fonts);
            Assert.Equal("main", font.Name);
            Assert.Equal(480000, font.Resolution);
            Assert.EndsWith("font.spritefont", font.Font.Filename);

            // Sprite keys are expected in the order the theme file lists them.
            Assert.Equal(new[] { "four", "five", "six", "eight", "cursor.default" }, theme.Sprites.Keys);
            Assert.EndsWith("red.png", theme.Sprites["four"].Texture.Filename);
            Assert.EndsWith("blue.png", theme.Sprites["six"].Texture.Filename);
            AssertRectangles(theme.Sprites["four"].Rectangle, new Rectangle(0, 0, 0, 0), new Rectangle(8, 8, 0, 0));
            AssertRectangles(theme.Sprites["five"].Rectangle, new Rectangle(0, 0, 2, 2), new Rectangle(6, 6, 2, 2));
            AssertRectangles(theme.Sprites["six"].Rectangle, new Rectangle(0, 0, 2, 1), new Rectangle(2, 5, 2, 1));
            AssertRectangles(theme.Sprites["eight"].Rectangle, new Rectangle(0, 0, 2, 2), new Rectangle(5, 5, 2, 2));

            ThemeElementContent button = Assert.Single(theme.Elements);
            Assert.Equal("button", button.Name);
            Assert.Equal(1024 * 768, button.Resolution);
            Assert.Equal(new[] { "normal", "hover", "down", "checked" }, button.States.Select(s => s.Name));
            ThemeSpriteContent normal = button.States[0];
            // The state has its own rectangle object, with values equal to sprite five's.
            Assert.NotSame(theme.Sprites["five"].Rectangle, normal.Rectangle);
            AssertRectangles(normal.Rectangle, new Rectangle(0, 0, 2, 2), new Rectangle(6, 6, 2, 2));
            Assert.EndsWith("red.png", button.States[1].Texture.Filename);
            AssertRectangles(button.States[1].Rectangle, new Rectangle(1, 1, 0, 0), new Rectangle(7, 7, 0, 0));
            Assert.EndsWith("blue.png", button.States[2].Texture.Filename);
        }

        [Fact]
        public void ImportRejectsBadThemes()
        {
            // Each case below changes one piece of this valid state or its theme, and the last
            // assertion proves the unchanged version imports, so each throw comes from that piece.
            string state = "<Element name='e' texture='red'><State name='s'>0 0 1 1</State></Element>";
            // A state naming a sprite that does not exist.
            Assert.Throws<InvalidContentException>(() => Import(Theme("",
                "<Element name='e' texture='red'><State name='s' sprite='missing'/></Element>")));
            // A sprite whose texture is given neither on itself nor on its Sprites group, then one
            // naming an unknown texture.
            Assert.Throws<InvalidContentException>(() => Import(Theme("<Sprites><Sprite name='s'>0 0 1 1</Sprite></Sprites>", "")));
            Assert.Throws<InvalidContentException>(() => Import(Theme("<Sprites texture='red'><Sprite name='s' texture='none'>0 0 1 1</Sprite></Sprites>", "")));
            // An element with no texture, then a state naming an unknown texture.
            Assert.Throws<InvalidContentException>(() => Import(Theme("", "<Element name='e'><State name='s'>0 0 1 1</State></Element>")));
            Assert.Throws<InvalidContentException>(() => Import(Theme("",
                "<Element name='e' texture='red'><State name='s' texture='none'>0 0 1 1</State></Element>")));
            // A rectangle with a non-numeric value, then one with only three numbers.
            Assert.Throws<InvalidContentException>(() => Import(Theme("", state.Replace("0 0 1 1", "0 0 x 1"))));
            Assert.Throws<InvalidContentException>(() => Import(Theme("", state.Replace("0 0 1 1", "0 0 1"))));
            // Both of these font resolution forms are rejected.
            Assert.Throws<InvalidContentException>(() => Import(Theme("", state, "<Font name='f' resolution='800x600'>font.spritefont</Font>")));
            Assert.Throws<InvalidContentException>(() => Import(Theme("", state, "<Font name='f' resolution='800'>font.spritefont</Font>")));
            Assert.Single(Import(Theme("", state)).Elements);
        }

        [Fact]
        public void ProcessPacksEachImageOnceWithItsBorderAndMovesTheRectangles()
        {
            UiThemeContent theme = Process(Path.Combine(ThemeBuilder.DataDirectory, "theme.uitheme"), ThemeBuilder.ColorTextures());

            Texture2DContent sheet = theme.Sprites["four"].TextureContent;
            // Every sprite and every state of the element points at the same packed sheet object.
            Assert.All(theme.Sprites.Values.Concat(theme.Elements[0].States), s => Assert.Same(sheet, s.TextureContent));
            PixelBitmapContent<Color> pixels = (PixelBitmapContent<Color>)sheet.Mipmaps[0];
            Assert.Equal(1024, pixels.Width);

            // The shorter blue image is packed first at (1, 1); red follows at (7, 1), each in a
            // one-pixel ring of its own edge colours.
            AssertRectangles(theme.Sprites["six"].Rectangle, new Rectangle(1, 1, 2, 1), new Rectangle(3, 6, 2, 1));
            // Red moved from (0,0) to (7,1), so both corners shift by (7,1): (8,8) becomes (15,9),
            // and sizes are unchanged.
            AssertRectangles(theme.Sprites["four"].Rectangle, new Rectangle(7, 1, 0, 0), new Rectangle(15, 9, 0, 0));
            AssertRectangles(theme.Elements[0].States[0].Rectangle, new Rectangle(7, 1, 2, 2), new Rectangle(13, 7, 2, 2));
            // This state uses the blue image, so it shifts by blue's (1,1) offset.
            AssertRectangles(theme.Elements[0].States[2].Rectangle, new Rectangle(1, 1, 1, 1), new Rectangle(4, 6, 1, 1));
            // Blue spans x 1 to 4 and y 1 to 6, so its ring covers (0,0) and (5,7); red's ring
            // covers (6,0) and (15,9).
            Assert.Equal(Color.Blue, pixels.GetPixel(0, 0));
            Assert.Equal(Color.Blue, pixels.GetPixel(5, 7));
            Assert.Equal(Color.Red, pixels.GetPixel(6, 0));
            Assert.Equal(Color.Red, pixels.GetPixel(15, 9));
            // Pixels past both images' rings stay transparent.
            Assert.Equal(Color.Transparent, pixels.GetPixel(16, 0));
            Assert.Equal(Color.Transparent, pixels.GetPixel(0, 10));

            // An image too big for a sheet keeps a texture of its own; the colour key is magenta
            // unless a theme names another.
            string xml = "<Theme><Textures><Texture name='red'>red.png</Texture><Texture name='wide'>wide.png</Texture></Textures>"
                + "<Fonts/><Sprites><Sprite name='wide' texture='wide'>0 0 1100 24</Sprite><Sprite name='dot' texture='red'>0 0 1 1</Sprite>"
                + "</Sprites><Elements/></Theme>";
            // A new dictionary per call lets this one gain a key without changing the plain run.
            OpaqueDataDictionary keyed = ThemeBuilder.ColorTextures();
            keyed.Add("ColorKeyEnabled", true);
            // Both runs happen inside the lambda because the file exists only while it runs.
            UiThemeContent[] themes = WithThemeFile(xml, file => new[] { Process(file, ThemeBuilder.ColorTextures()), Process(file, keyed) });

            Texture2DContent wide = themes[0].Sprites["wide"].TextureContent;
            Assert.NotSame(themes[0].Sprites["dot"].TextureContent, wide);
            pixels = (PixelBitmapContent<Color>)wide.Mipmaps[0];
            // The 1100-pixel width is kept whole rather than cut to the 1024 sheet.
            Assert.Equal(new[] { 1100, 24 }, new[] { pixels.Width, pixels.Height });
            Assert.Equal(Color.Magenta, pixels.GetPixel(0, 0));
            // With the key enabled, that same magenta pixel becomes transparent.
            Assert.Equal(Color.Transparent, ((PixelBitmapContent<Color>)themes[1].Sprites["wide"].TextureContent.Mipmaps[0]).GetPixel(0, 0));
        }

        [Fact]
        public void WriteNamesTheRuntimeReaders()
        {
            // Latin-1 maps each byte to one char, so the reader type names in the binary can be
            // searched as text.
            string xnb = File.ReadAllText(Path.Combine(ThemeBuilder.Build(), "Theme.xnb"), Encoding.Latin1);
            foreach (string reader in new[] { "UiThemeReader", "UiThemeFontReader", "UiThemeSpriteReader", "TiledRectangleReader", "UiThemeElementReader" })
                Assert.Contains("RensaRio.Gui.Theming." + reader + ", RensaRio.Gui", xnb);
            // Build returns the cached folder, and the theme's font must have been written as
            // exactly one separate file.
            Assert.True(Directory.GetFiles(ThemeBuilder.Build(), "font*.xnb").Length == 1);
        }
    }
}
