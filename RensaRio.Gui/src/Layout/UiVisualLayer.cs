using RensaRio.Gui.Theming;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Gui.Layout
{
    public class UiVisualLayer
    {
        /// <summary>
        /// The theme sprite associated with this UiVisualLayer.
        /// </summary>
        public UiThemeSprite Sprite {
            get; set;
        }

        /// <summary>
        /// The amount that the background of this visual layer extends beyond the specified target.
        /// If signifying an amount that the target extends (i.e. negative values), Sprite should be null.
        /// </summary>
        public UiPadding Extent {
            get { return extent; }
            // TargetExtended is recomputed only when the padding actually changes.
            set { if (extent != value) { extent = value; ExtendTargetArea(); } }
        }
        UiPadding extent;

        public bool Enabled {
            get; set;
        }

        public float Opacity {
            get; set;
        }

        public Vector3 Tint {
            get; set;
        }

        public UiRectangle Target {
            get { return target; }
            set { if (target != value) { target = value; ExtendTargetArea(); } }
        }
        UiRectangle target;

        /// <summary>
        /// This is read-only. It is refreshed by Extent, Target and SetTargetArea, but assigning
        /// Sprite alone does not refresh it.
        /// </summary>
        public UiRectangle TargetExtended {
            get { return targetExtended; }
        }
        UiRectangle targetExtended;

        public UiVisualLayer() {
            Enabled = true;
            Opacity = 1;
            Tint = Vector3.One;
        }

        public void SetTargetArea(Rectangle rectangle) {
            // Target is updated first because ExtendTargetArea reads its area.
            target.SetArea(rectangle);
            ExtendTargetArea();
        }

        /// <summary>
        /// Draws the sprite's nine tiles into TargetExtended with Tint and Opacity; a disabled
        /// layer or one without a sprite draws nothing.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch) {
            if (!Enabled || Sprite == null)
                return;

            UiRectangle source = Sprite.Rectangle;
            Color color = new Color(Tint) * Opacity;
            for (int i = 0; i < source.Length; i++)
                spriteBatch.Draw(Sprite.Texture, targetExtended[i], source[i], color);
        }

        private void ExtendTargetArea() {
            // With a sprite, the extended area starts from the sprite's rectangle, and otherwise
            // from the target. Both branches then take the target's area and the extent.
            if (Sprite != null) {
                targetExtended = Sprite.Rectangle;
                targetExtended.SetArea(target.GetArea(), extent);
            } else {
                targetExtended = target;
                targetExtended.SetArea(target.GetArea(), extent);
            }
        }
    }
}
