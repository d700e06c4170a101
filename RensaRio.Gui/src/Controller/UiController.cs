namespace RensaRio.Gui.Controller
{
	/// <summary>
	/// Something an element runs on every update, such as an animation.
	/// </summary>
	public abstract class UiController
	{
		/// <summary>
		/// Advances the controller by dt milliseconds.
		/// </summary>
		public abstract void Update( float dt );
	}
}
