using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RensaRio.Gui.Controller
{
	/// <summary>
	/// A collection of UiController instances.
	/// </summary>
	public class UiControllerCollection : ReadOnlyCollection<UiController>
	{
		private List<UiController> list;
		private List<UiController> toUpdate;

		/// <summary>
		/// Creates a new instance of the UiControllerCollection class.
		/// </summary>
		public UiControllerCollection()
			: base( new List<UiController>() )
		{
			// The base wraps this list, so changes made through list are visible through the
			// read-only view.
			list = Items as List<UiController>;
			toUpdate = new List<UiController>();
		}

		/// <summary>
		/// Creates a new instance of the UiControllerCollection class with the specified controllers.
		/// </summary>
		public UiControllerCollection( IEnumerable<UiController> controllers )
			: base( new List<UiController>() )
		{
			list = Items as List<UiController>;
			toUpdate = new List<UiController>();
			list.AddRange( controllers );
		}

		/// <summary>
		/// Creates a new instance of the UiControllerCollection class with the specified controllers.
		/// </summary>
		public UiControllerCollection( params UiController[] controllers )
			: base( new List<UiController>() )
		{
			list = Items as List<UiController>;
			toUpdate = new List<UiController>();
			list.AddRange( controllers );
		}

		public void Update( float dt )
		{
			if ( list.Count > 0 )
			{
				// Iterates over a snapshot so controllers can add or remove controllers during
				// their own update without breaking enumeration.
				toUpdate.AddRange( list );

				foreach ( UiController c in toUpdate )
				{
					c.Update( dt );
				}

				// Cleared after each pass so the snapshot does not keep references or repeat
				// controllers next frame.
				toUpdate.Clear();
			}
		}

		/// <summary>
		/// Adds a controller to the collection.
		/// </summary>
		public UiController Add( UiController controller )
		{
			if ( controller == null )
				throw new ArgumentNullException( "controller" );

			list.Add( controller );
			return controller;
		}

		/// <summary>
		/// Removes a controller from the collection.
		/// </summary>
		public UiController Remove( UiController controller )
		{
			if ( controller == null )
				throw new ArgumentNullException( "controller" );

			// Removing a controller that is not present is allowed and still returns it.
			if ( list.Contains( controller ) )
				list.Remove( controller );

			return controller;
		}

		/// <summary>
		/// Removes all controllers matching a certain type from the collection.
		/// </summary>
		public void RemoveByType<T>()
			where T : UiController
		{
			// Matches are collected first because removing while enumerating list would throw.
			List<UiController> remove = new List<UiController>();

			foreach ( UiController c in list )
			{
				if ( c is T )
					remove.Add( c );
			}

			foreach ( UiController c in remove )
			{
				list.Remove( c );
			}
		}
	}
}
