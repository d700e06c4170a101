using RensaRio.Gui.Elements;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Animation
{
	/// <summary>
	/// Animates the position of an element.
	/// </summary>
	public class AnimatePosition : AnimateComponent
	{
		Vector2 startPosition;
		Vector2 endPosition;
		bool setX;
		bool setY;

		/// <summary>
		/// The start offset.
		/// </summary>
		public Vector2 StartPosition { get => startPosition; set => startPosition = value; }
		/// <summary>
		/// The end offset.
		/// </summary>
		public Vector2 EndPosition { get => endPosition; set => endPosition = value; }
		public bool SetX { get => setX; set => setX = value; }
		public bool SetY { get => setY; set => setY = value; }

		/// <summary>
		/// Instantiates a new instance of the AnimatePosition animation component class.
		/// </summary>
		public AnimatePosition( UiElement element )
			: base( element )
		{
			this.SetX = true;
			this.SetY = true;
		}

		/// <summary>
		/// Instantiates a new instance of the AnimatePosition animation component class.
		/// </summary>
		public AnimatePosition( UiElement element, Vector2 start, Vector2 end, float durationInMs )
			: this( element )
		{
			SetX = true;
			SetY = true;
			StartPosition = start;
			EndPosition = end;
			Duration = durationInMs;
		}

		protected override void Animate()
		{
			// Linear interpolation by eased progress, e.g. start 0, end 100 at progress 0.25 gives
			// 25.
			Vector2 pos = startPosition + ( endPosition - startPosition ) * EasedProgress;
			// A disabled axis keeps the element's current value, so another animation may drive
			// it.
			if ( !SetX ) pos.X = Target.Location.X;
			if ( !SetY ) pos.Y = Target.Location.Y;
			Target.Location = pos;
		}
	}
}
