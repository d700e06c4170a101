/*
 * Builds a GUI theme at content-build time. Each sprite texture the theme names, unless it already
 * ends in .xnb, is compiled through TextureProcessor and copied with a one-pixel border into
 * shared 1024x1024 sheets, and each sprite's rectangles are shifted to where it landed. Font
 * references are compiled separately. Process runs the texture step before the font step and
 * returns the same UiThemeContent it was given, changed in place. The sheet layout is a shelf
 * packer that lays bitmaps in rows from shortest to tallest and opens a new sheet when a bitmap
 * fits neither on the current row nor on a fresh row. The ContentTypeWriter classes serialize the
 * theme as count-prefixed fonts, sprites and elements for runtime readers named by
 * assembly-qualified strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content.Pipeline;
using Microsoft.Xna.Framework.Content.Pipeline.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Processors;
using TOutput = Microsoft.Xna.Framework.Content.Pipeline.Graphics.TextureContent;
using System.ComponentModel;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content.Pipeline.Serialization.Compiler;
using System.Diagnostics;

namespace XnaGuiContentPipeline
{
    /// <summary>
    /// Registers the class as a content processor; the three public properties below act as
    /// processor parameters and are forwarded unchanged to every TextureProcessor build in
    /// BuildTexture.
    /// </summary>
    [ContentProcessor(DisplayName = "RensaRio UiThemeProcessor")]
    public class UiThemeProcessor : ContentProcessor<UiThemeContent, UiThemeContent>
    {
        /// <summary>
        /// Side length in pixels of every packing sheet. A bitmap whose width or height plus its
        /// two border pixels reaches this value is not packed and gets a texture of its own.
        /// </summary>
        private const int MAX_SIZE = 1024;
        private Color colorKeyColor = Color.Magenta;
        private bool colorKeyEnabled;
        private TextureProcessorOutputFormat textureFormat = TextureProcessorOutputFormat.DxtCompressed;

        /// <summary>
        /// The default given here must agree with the colorKeyColor initializer (Magenta), so the
        /// value the pipeline tools report as default is the one actually used.
        /// </summary>
        [DefaultValueAttribute(typeof(Color), "255, 0, 255, 255")]
        public virtual Color ColorKeyColor
        {
            get { return colorKeyColor; }
            set { colorKeyColor = value; }
        }

        [DefaultValueAttribute(false)]
        public virtual bool ColorKeyEnabled
        {
            get { return colorKeyEnabled; }
            set { colorKeyEnabled = value; }
        }

        [DefaultValueAttribute(TextureProcessorOutputFormat.DxtCompressed)]
        public virtual TextureProcessorOutputFormat TextureFormat
        {
            get { return textureFormat; }
            set { textureFormat = value; }
        }


        /// <summary>
        /// Textures must be built before serialization because ThemeSpriteContentWriter writes
        /// sprite.TextureContent, which only BuildAllTextures fills in.
        /// </summary>
        public override UiThemeContent Process(UiThemeContent input, ContentProcessorContext context)
        {
            BuildAllTextures(input, context);
            BuildAllFonts(input, context);
            return input;
        }

        /// <summary>
        /// Result of placing one source bitmap. Texture is the sheet or standalone texture that
        /// holds it, Bitmap is the surface it was copied into, Sprite is the source, and Offset is
        /// where the source's top-left pixel landed, together with the source's size.
        /// </summary>
        class PackedBitmap
        {
            public Texture2DContent Texture;
            public BitmapContent Bitmap;
            public BitmapContent Sprite;
            public Rectangle Offset;
        }

        /// <summary>
        /// Works in three passes: it collects one top-level bitmap per distinct texture filename
        /// from element states and named sprites, packs them, then points each sprite at its packed
        /// texture and shifts its rectangles. Keys are reference filenames, so sprites naming the
        /// same file share one bitmap and one placement.
        /// </summary>
        void BuildAllTextures(UiThemeContent input, ContentProcessorContext context)
        {
            Dictionary<String, BitmapContent> bitmaps = new Dictionary<string, BitmapContent>();

            foreach (ThemeElementContent element in input.Elements)
            {
                foreach (ThemeSpriteContent sprite in element.States)
                {
                    string key;
                    TextureContent texture;
                    // Faces[0][0] is the first face's largest mip level. Only that level is kept,
                    // so the mipmaps TextureProcessor generates are not carried into the packed
                    // textures.
                    if (BuildTexture(sprite.Texture, context, out key, out texture))
                    {
                        // Only the first bitmap built for a filename is kept; later builds of the
                        // same file are ignored.
                        if (!bitmaps.ContainsKey(key))
                        {
                            bitmaps.Add(key, texture.Faces[0][0]);
                        }
                    }
                }
            }
            foreach (ThemeSpriteContent sprite in input.Sprites.Values)
            {
                string key;
                TextureContent texture;
                if (BuildTexture(sprite.Texture, context, out key, out texture))
                {
                    if (!bitmaps.ContainsKey(key))
                    {
                        bitmaps.Add(key, texture.Faces[0][0]);
                    }
                }
            }
            Dictionary<string, PackedBitmap> packed = PackAllTextures(input, context, bitmaps);
            
            
            // Assign texture coordinates to the sprites
            foreach (ThemeElementContent element in input.Elements)
            {
                foreach (ThemeSpriteContent sprite in element.States)
                {
                    // Every sprite's filename needs an entry in packed, since the dictionary
                    // indexer throws on a missing key.
                    PackedBitmap bitmap = packed[sprite.Texture.Filename];
                    sprite.TextureContent = bitmap.Texture;
                    // Both rectangles move by the sprite's position on its sheet, and their width
                    // and height are unchanged. For example, a TopLeft at (4,4) in a source placed
                    // at offset (103,1) becomes (107,5).
                    sprite.Rectangle.TopLeft.X += bitmap.Offset.X;
                    sprite.Rectangle.TopLeft.Y += bitmap.Offset.Y;
                    sprite.Rectangle.BottomRight.X += bitmap.Offset.X;
                    sprite.Rectangle.BottomRight.Y += bitmap.Offset.Y;
                }
            }
            // Named sprites are adjusted the same way as element states.
            foreach (ThemeSpriteContent sprite in input.Sprites.Values)
            {
                PackedBitmap bitmap = packed[sprite.Texture.Filename];
                sprite.TextureContent = bitmap.Texture;
                sprite .Rectangle.TopLeft.X += bitmap.Offset.X;
                sprite.Rectangle.TopLeft.Y += bitmap.Offset.Y;
                sprite.Rectangle.BottomRight.X += bitmap.Offset.X;
                sprite.Rectangle.BottomRight.Y += bitmap.Offset.Y;
            }
           
        }

        /// <summary>
        /// Shelf packing. Bitmaps are taken by ascending height and laid left to right along a row,
        /// and a new row starts at max_y, the bottom of the tallest cell on the current row. Each
        /// cell is width+2 by height+2, which leaves room for the border CopyAndPackBitmap draws.
        /// The sheets are reachable only through the returned entries.
        /// </summary>
        Dictionary<String, PackedBitmap> PackAllTextures(UiThemeContent input, ContentProcessorContext context, Dictionary<string, BitmapContent> bitmaps)
        {
            // Sorting by height keeps rows even, since each later bitmap in a row is at least as
            // tall as the ones before it.
            IOrderedEnumerable<BitmapContent> byHeight = from bitmap in bitmaps.Values orderby bitmap.Height select bitmap;
            Dictionary<string, PackedBitmap> retVal = new Dictionary<string, PackedBitmap>();
            // The first sheet is created before the loop, even if every bitmap later proves too
            // large to share a sheet.
            PixelBitmapContent<Color> sheet = new PixelBitmapContent<Color>(MAX_SIZE, MAX_SIZE);
            Texture2DContent sheetTexture = new Texture2DContent();
            sheetTexture.Mipmaps.Add(sheet);
            // pen_x, pen_y is the top-left of the next free cell. max_y is the lowest cell bottom
            // on the current row and becomes the next row's pen_y.
            int pen_x = 0, pen_y = 0, max_y = 0;

            foreach (var bitmap in byHeight)
            {
                // find the key for this bitmap
                string key = "";
                // The dictionary is searched by reference equality to recover this bitmap's
                // filename; if several keys match, the last one wins.
                foreach (var kvp in bitmaps)
                {
                    if (kvp.Value == bitmap)
                    {
                        key = kvp.Key;
                    }
                }
                Debug.Assert(key != "", "whoops");
                // We can't store this inside another texture, it's too big, so it gets one of its own.
                if (bitmap.Width + 2 >= MAX_SIZE || bitmap.Height + 2 >= MAX_SIZE)
                {
                    PackedBitmap item = new PackedBitmap();
                    // The standalone texture holds the bitmap at its origin, so the offset is
                    // (0,0) and no border is drawn.
                    item.Offset = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                    item.Sprite = bitmap;
                    item.Bitmap = bitmap;
                    item.Texture = new Texture2DContent();
                    item.Texture.Mipmaps.Add(bitmap);
                    retVal.Add(key, item);
                    continue;
                }

                // Worked example: a 100x50 bitmap at pen (0,0) gives newx 102 and newy 52. It is
                // copied with its border at (0,0), its pixels start at (1,1), and afterwards pen_x
                // is 102 and max_y is 52.
                int newx = 2 + pen_x + bitmap.Width;
                int newy = 2 + pen_y + bitmap.Height;
                // The comparisons are strict, so a cell may end no later than pixel 1022, and the
                // last column and row of a sheet are never filled.
                if (newy < MAX_SIZE)
                {
                    // we fit on the same row, add it and move to the next.
                    if (newx < MAX_SIZE)
                    {
                        CopyAndPackBitmap(bitmap, sheet, pen_x, pen_y, retVal, key, sheetTexture);
                        // max_y only grows within a row, so the next row starts below the tallest
                        // cell placed so far.
                        if (newy > max_y)
                            max_y = newy;
                        pen_x = newx;
                        continue;
                    }
                    else
                    {
                        // The row is full, so the pen wraps to the start of a new row below the
                        // tallest cell and both directions are tested again there.
                        pen_x = 0;
                        pen_y = max_y;
                        newx = 2 + pen_x + bitmap.Width;
                        newy = 2 + pen_y + bitmap.Height;
                        if (newy < MAX_SIZE)
                        {
                            CopyAndPackBitmap(bitmap, sheet, pen_x, pen_y, retVal, key, sheetTexture);
                            if (newy > max_y)
                                max_y = newy;
                            pen_x = newx;

                            continue;
                            
                        }
                        // We don't fit on the next row either, make a new bitmap for us.
                        else
                        {

                            // A fresh sheet is started and the bitmap is placed at its corner. The
                            // previous sheet stays reachable only through the entries already
                            // added to retVal.
                            sheet = new PixelBitmapContent<Color>(MAX_SIZE, MAX_SIZE);
                            sheetTexture = new Texture2DContent();
                            sheetTexture.Faces[0].Add(sheet);
                            CopyAndPackBitmap(bitmap, sheet, 0, 0, retVal, key, sheetTexture);
                            pen_x = bitmap.Width+2;
                            pen_y = 0;
                            max_y = bitmap.Height + 2;
                        }
                    }
                }
                else
                {
                    // We don't fit in this texture, make a new texture for us.
                    sheet = new PixelBitmapContent<Color>(MAX_SIZE, MAX_SIZE);
                    sheetTexture = new Texture2DContent();
                    sheetTexture.Faces[0].Add(sheet);
                    CopyAndPackBitmap(bitmap, sheet, 0, 0, retVal, key, sheetTexture);
                    // This is the same reset as the branch above: the pen sits just right of this
                    // cell on row zero, and max_y is the cell's bottom.
                    pen_x = bitmap.Width + 2;
                    pen_y = 0;
                    max_y = bitmap.Height + 2;

                }

            }



            // Sprites packed onto the same sheet share one Texture2DContent instance, which
            // ThemeSpriteContentWriter writes once as a shared resource.
            return retVal;

        }

        /// <summary>
        /// Copies source into output with a one-pixel border replicated from its own edges. The
        /// body goes to (x+1, y+1), the first and last columns repeat at x and x+width+1, the first
        /// and last rows repeat at y and y+height+1, and the four corner pixels fill the border
        /// corners. Duplicated edge pixels keep filtered sampling at a sprite's edge from picking
        /// up a neighbour's pixels. The cell occupies width+2 by height+2 starting at (x, y).
        /// </summary>
        void CopyAndPackBitmap(BitmapContent source, BitmapContent output, int x, int y, Dictionary<string, PackedBitmap> bucket, string key, Texture2DContent texture)
        {
            int width = source.Width;
            int height = source.Height;
            BitmapContent.Copy(
               source,
                new Rectangle(
                    0,
                    0,
                    width,
                    height),
                output,
                new Rectangle(x + 1,
                     y + 1,
                     width,
                     height));

            // Left and right border columns come from source columns 0 and width-1.
            BitmapContent.Copy(
               source,
                new Rectangle(
                    0,
                    0,
                    1,
                    height),
                output,
                new Rectangle(x,
                     y + 1,
                     1,
                     height));
            BitmapContent.Copy(
               source,
                new Rectangle(
                    width-1,
                    0,
                    1,
                    height),
                output,
                new Rectangle(x+width+1,
                     y + 1,
                     1,
                     height));
            // Top and bottom border rows come from source rows 0 and height-1.
            BitmapContent.Copy(
               source,
                new Rectangle(
                    0,
                    0,
                    width,
                    1),
                output,
                new Rectangle(x+1,
                     y,
                     width,
                     1));
            BitmapContent.Copy(
               source,
                new Rectangle(
                    0,
                    height-1,
                    width,
                    1),
                output,
                new Rectangle(x+1,
                     y+height+1,
                     width,
                     1));
            // Each border corner takes the matching source corner pixel. For a 100x50 source at
            // (0,0), source pixel (99,49) lands at (100,50) in the body and also at (101,51) in
            // the border.
            BitmapContent.Copy(
               source,
                new Rectangle(
                    0,
                    0,
                    1,
                    1),
                output,
                new Rectangle(x,
                     y,
                     1,
                     1));
            BitmapContent.Copy(
               source,
                new Rectangle(
                    width - 1,
                    0,
                    1,
                    1),
                output,
                new Rectangle(x + width+1,
                     y,
                     1,
                     1));
            BitmapContent.Copy(
               source,
                new Rectangle(
                    0,
                    height-1,
                    1,
                    1),
                output,
                new Rectangle(x,
                     y+height+1,
                     1,
                     1));
            BitmapContent.Copy(
               source,
                new Rectangle(
                    width-1,
                    height-1,
                    1,
                    1),
                output,
                new Rectangle(x+width+1,
                     y+height+1,
                     1,
                     1));


            PackedBitmap packed = new PackedBitmap();
            // Offset points at the body rather than the border, so sprite rectangles measured in
            // source pixels land on the copied pixels once the offset is added.
            packed.Offset = new Rectangle(x + 1, y + 1, source.Width, source.Height);
            packed.Sprite = source;
            packed.Bitmap = output;
            packed.Texture = texture;
            // Add throws on a duplicate key; keys come from the filename-keyed bitmaps dictionary,
            // so each appears once.
            bucket.Add(key, packed);

        }

        /// <summary>
        /// For references already ending in .xnb, returns false with no texture and does not
        /// rebuild. Otherwise it builds the file with TextureProcessor using this processor's
        /// color-key and format settings, with mipmaps generated and no power-of-two resize, and
        /// returns true. In both cases the key is the reference's filename, which matches the
        /// lookup in BuildAllTextures.
        /// </summary>
        protected virtual bool BuildTexture(ExternalReference<TextureContent> reference, ContentProcessorContext context, out string key, out TextureContent texture)
        {
            if (reference.Filename.EndsWith(".xnb"))
            {
                key = reference.Filename;
                texture = null;
                return false;
            }
            else
            {
                // The parameter names must match TextureProcessor's property names, because the
                // pipeline applies them to that processor by name.
                OpaqueDataDictionary processorParameters = new OpaqueDataDictionary();
                processorParameters.Add("ColorKeyColor", ColorKeyColor);
                processorParameters.Add("ColorKeyEnabled", ColorKeyEnabled);
                processorParameters.Add("TextureFormat", TextureFormat);
                processorParameters.Add("GenerateMipmaps", true);
                processorParameters.Add("ResizeToPowerOfTwo", false);
              
                texture = context.BuildAndLoadAsset<TextureContent, TextureContent>(reference, typeof(TextureProcessor).Name, processorParameters, null);
                key = reference.Filename;
                return true; 
            }
        }
        /// <summary>
        /// Replaces each font's reference with the reference to its built output.
        /// ThemeFontContentWriter later writes it as an external reference rather than embedding
        /// it.
        /// </summary>
        void BuildAllFonts(UiThemeContent input, ContentProcessorContext context)
        {

            foreach (var font in input.Fonts)
            {
                font.Font = BuildFont(font.Font, context);
            }
            
        }

        /// <summary>
        /// Picks how a font is built from its filename. An .xnb is used as it is, a .spritefont
        /// description is compiled with FontDescriptionProcessor, and anything else is treated as a
        /// font texture for FontTextureProcessor.
        /// </summary>
        ExternalReference<SpriteFontContent> BuildFont(ExternalReference<SpriteFontContent> font, ContentProcessorContext context)
        {
            /* if this reference has already been compiled, just return it. */
            if (font.Filename.EndsWith(".xnb"))
            {
                return font;
            }
            else if (font.Filename.EndsWith(".spritefont"))
            {
                // The same filename is re-typed as a FontDescription reference so that its content
                // is processed by FontDescriptionProcessor into a SpriteFontContent.
                ExternalReference<FontDescription> spriteFontDescription = new ExternalReference<FontDescription>(font.Filename);
                return context.BuildAsset<FontDescription, SpriteFontContent>(spriteFontDescription, typeof(FontDescriptionProcessor).Name, null, null, null);
            }
            else
            {
                return context.BuildAsset<SpriteFontContent, SpriteFontContent>(font,typeof(FontTextureProcessor).Name, null, null, null);
            }
            
            
        }
    }

    /// <summary>
    /// The two rectangles are written in a fixed order, and the runtime reader has to read them in
    /// that order.
    /// </summary>
    [ContentTypeWriter]
    public class TiledRectangleContentWriter : ContentTypeWriter<TiledRectangleContent>
    {
        protected override void Write(ContentWriter output, TiledRectangleContent value)
        {
            output.WriteObject(value.TopLeft);
            output.WriteObject(value.BottomRight);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            // Content loading finds the reader by this assembly-qualified type name, so the string
            // has to match the runtime type exactly.
            return "RensaRio.Gui.Theming.TiledRectangleReader, RensaRio.Gui";
        }
    }

    [ContentTypeWriter]
    public class ThemeSpriteContentWriter : ContentTypeWriter<ThemeSpriteContent>
    {
        /// <summary>
        /// The field order here is the format the runtime sprite reader consumes. The texture goes
        /// through WriteSharedResource, so sprites on the same sheet refer to one written texture
        /// instead of each carrying a copy. It is set in BuildAllTextures, so Process has to run
        /// first.
        /// </summary>
        protected override void Write(ContentWriter output, ThemeSpriteContent value)
        {
            output.Write(value.Name);
            output.Write(value.Resolution);
            output.WriteObject(value.Rectangle);
            output.WriteSharedResource(value.TextureContent);

        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "RensaRio.Gui.Theming.UiThemeSpriteReader, RensaRio.Gui";
        }
    }

    [ContentTypeWriter]
    public class ThemeElementContentWriter : ContentTypeWriter<ThemeElementContent>
    {
        /// <summary>
        /// States are written as a count followed by each sprite object, so each state carries its
        /// full sprite data while still sharing its texture through the shared-resource table.
        /// </summary>
        protected override void Write(ContentWriter output, ThemeElementContent value)
        {
            output.Write(value.Name);
            output.Write(value.Resolution);
            output.Write(value.States.Count);
            foreach (var state in value.States)
            {
                output.WriteObject(state);
            }
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "RensaRio.Gui.Theming.UiThemeElementReader, RensaRio.Gui";
        }
    }
    [ContentTypeWriter]
    public class ThemeFontContentWriter : ContentTypeWriter<ThemeFontContent>
    {
        /// <summary>
        /// The font is written as an external reference, so the built font stays in its own
        /// compiled file, loaded alongside the theme.
        /// </summary>
        protected override void Write(ContentWriter output, ThemeFontContent value)
        {
            output.Write(value.Name);
            output.Write(value.Resolution);
            output.WriteExternalReference(value.Font);
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "RensaRio.Gui.Theming.UiThemeFontReader, RensaRio.Gui";
        }
    }
    [ContentTypeWriter]
    public class UiThemeContentWriter : ContentTypeWriter<UiThemeContent>
    {
        /// <summary>
        /// Writes three count-prefixed sections in a fixed order: fonts, sprites, then elements.
        /// The Sprites dictionary keys are not written; each sprite carries its own Name.
        /// </summary>
        protected override void Write(ContentWriter output, UiThemeContent value)
        {
            output.Write(value.Fonts.Count);
            foreach (var font in value.Fonts)
            {
                output.WriteObject(font);
            }
            output.Write(value.Sprites.Count);

            foreach (var sprite in value.Sprites)
            {
                output.WriteObject(sprite.Value);
            }
            output.Write(value.Elements.Count);
            foreach (var element in value.Elements)
            {
                output.WriteObject(element);
            }
        }

        public override string GetRuntimeReader(TargetPlatform targetPlatform)
        {
            return "RensaRio.Gui.Theming.UiThemeReader, RensaRio.Gui";
        }
    }



    /// <summary>
    /// The processor shifts the X and Y of both rectangles by a sprite's packing offset and leaves
    /// their Width and Height as authored.
    /// </summary>
    public class TiledRectangleContent
    {
        public Rectangle TopLeft;
        public Rectangle BottomRight;

    }

    /// <summary>
    /// Texture is the source reference read from the theme. TextureContent stays unset until
    /// BuildAllTextures assigns the texture the sprite was packed into.
    /// </summary>
    public class ThemeSpriteContent
    {
        public String Name;
        public int Resolution;
        public TiledRectangleContent Rectangle;
        public ExternalReference<TextureContent> Texture;
        public Texture2DContent TextureContent;
    }

    public class ThemeElementContent
    {
        public String Name;
        public int Resolution;
        public List<ThemeSpriteContent> States;


    }

    public class ThemeFontContent
    {
        public String Name;
        public int Resolution;
        public ExternalReference<SpriteFontContent> Font;

    }


    /// <summary>
    /// Root of a theme: Fonts and Elements keep their order, and Sprites are keyed by string. All
    /// three start empty rather than null.
    /// </summary>
    public class UiThemeContent : ContentItem
    {

        public List<ThemeFontContent> Fonts = new List<ThemeFontContent>();
        public Dictionary<String, ThemeSpriteContent> Sprites = new Dictionary<string, ThemeSpriteContent>();
        public List<ThemeElementContent> Elements = new List<ThemeElementContent>();

    }
}
