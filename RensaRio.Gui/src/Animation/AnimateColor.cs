using Microsoft.Xna.Framework;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Animation
{
	/// <summary>
	/// Animates the color of an element.
	/// </summary>
	public class AnimateColor : AnimateComponent
	{
		Vector3 startColor;
		Vector3 endColor;
		bool setR;
		bool setG;
		bool setB;

		/// <summary>
		/// The start color.
		/// </summary>
		public Vector3 StartColor { get => startColor; set => startColor = value; }
		/// <summary>
		/// The end color.
		/// </summary>
		public Vector3 EndColor { get => endColor; set => endColor = value; }
		/// <summary>
		/// Indicates if the red value shall be animated.
		/// </summary>
		public bool SetR { get => setR; set => setR = value; }
		/// <summary>
		/// Indicates if the green value shall be animated.
		/// </summary>
		public bool SetG { get => setG; set => setG = value; }
		/// <summary>
		/// Indicates if the blue value shall be animiated.
		/// </summary>
		public bool SetB { get => setB; set => setB = value; }

		/// <summary>
		/// Instantiates a new instance of the AnimateColor animation component class.
		/// </summary>
		public AnimateColor( UiElement element )
			: base( element )
		{
			SetR = true;
			SetG = true;
			SetB = true;
		}

		protected override void Animate()
		{
			// Each channel is interpolated separately, e.g. red 0 to 1 at progress 0.5 gives 0.5.
			Vector3 color = startColor + ( endColor - startColor ) * EasedProgress;
			// A channel with its flag off keeps the element's current value instead of the
			// interpolated one.
			if ( !SetR ) color.X = Target.Color.X;
			if ( !SetG ) color.Y = Target.Color.Y;
			if ( !SetB ) color.Z = Target.Color.Z;
			Target.Color = color;
		}
	}
}
