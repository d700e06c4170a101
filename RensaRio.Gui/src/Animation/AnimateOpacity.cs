using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Animation
{
	/// <summary>
	/// Animates the opacity of an element.
	/// </summary>
	public class AnimateOpacity : AnimateComponent
	{
		private float startOpacity;
		private float endOpacity;

		/// <summary>
		/// The start opacity.
		/// </summary>
		public float StartOpacity { get => startOpacity; set => startOpacity = value; }

		/// <summary>
		/// The end opacity.
		/// </summary>
		public float EndOpacity { get => endOpacity; set => endOpacity = value; }

		/// <summary>
		/// Start and end opacity both default to zero until set.
		/// </summary>
		public AnimateOpacity( UiElement element )
			: base( element )
		{ }

		protected override void Animate()
		{
			// Interpolates opacity, e.g. 1 to 0 at progress 0.5 gives 0.5.
			Target.Opacity = startOpacity + ( endOpacity - startOpacity ) * EasedProgress;
		}
	}
}
