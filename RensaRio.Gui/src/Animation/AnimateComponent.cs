using System;
using Microsoft.Xna.Framework;
using RensaRio.Gui.Controller;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Animation
{
	/// <summary>
	/// The base of the animations: after Start, each update advances the elapsed time and lets the
	/// animation set its target from the eased progress; at the end StopAnimation is raised once.
	/// </summary>
	public abstract class AnimateComponent : UiController
	{
		private UiElement target;
		private float elapsed;
		private bool running;

		protected AnimateComponent( UiElement element )
		{
			target = element;
		}

		public UiElement Target { get { return target; } }

		/// <summary>
		/// The length of the animation in milliseconds.
		/// </summary>
		public float Duration { get; set; }

		/// <summary>
		/// Maps the linear progress to the eased one, such as EaseFunctions.BackOut; null is linear.
		/// </summary>
		public Func<float, float> EaseFunction { get; set; }

		/// <summary>
		/// Gets the share of the duration that has passed, from 0 to 1.
		/// </summary>
		public float Progress
		{
			get { return Duration > 0 ? MathHelper.Clamp( elapsed / Duration, 0, 1 ) : 1; }
		}

		public float EasedProgress
		{
			get { return EaseFunction != null ? EaseFunction( Progress ) : Progress; }
		}

		public event VoidEventHandler<AnimateComponent> StopAnimation;

		public void Start()
		{
			elapsed = 0;
			running = true;
		}

		public override void Update( float dt )
		{
			if ( !running )
				return;

			elapsed += dt;
			Animate();

			if ( elapsed >= Duration )
			{
				running = false;
				if ( StopAnimation != null )
					StopAnimation( this );
			}
		}

		protected abstract void Animate();
	}
}
