using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Gui.Animation
{
	/// <summary>
	/// Maps a linear progress from 0 to 1 onto an eased one that also ends at 1.
	/// </summary>
	public static class EaseFunctions
	{
		/// <summary>
		/// Passes the end by about a tenth, then settles back onto it.
		/// </summary>
		public static float BackOut( float t )
		{
			const float overshoot = 1.70158f;
			float u = t - 1;
			return 1 + ( overshoot + 1 ) * u * u * u + overshoot * u * u;
		}

		/// <summary>
		/// Starts fast and slows down along a quarter sine wave.
		/// </summary>
		public static float SineOut( float t )
		{
			return (float)Math.Sin( t * MathHelper.PiOver2 );
		}
	}
}
