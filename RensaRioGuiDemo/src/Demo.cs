/*
 * Sets up an 800×600 game with an input component and a UI component. It builds an event screen
 * and a dashboard screen, and fills the dashboard's menu from a static table. On each update, keys
 * and gamepad buttons reach the dashboard only while its panel is visible. The input manager is
 * registered as a service and added before the UI manager. base.Update runs first, so the game's
 * components update before this method reads the keyboard and pad state.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using RensaRio.Components;
using RensaRio.Gui.Demo.DemoScreens;
using RensaRio.Gui.Demo.Xbox;
using RensaRio.Gui.Theming;

namespace RensaRio.Gui.Demo
{
	/// <summary>
	/// The demo game: the event screen and an Xbox-style dashboard, one shown at a time; Tab
	/// switches. On the dashboard, Up and Down shift the menu, Left and Right
	/// the selected preview, Enter hits the selected tile and Escape returns it; the gamepad's
	/// DPad, A and B do the same.
	/// </summary>
	public class Demo : Game
	{
		/// <summary>
		/// In each row the first string becomes a menu entry and the remaining strings become tiles
		/// in that entry's preview.
		/// </summary>
		private static readonly string[][] entries =
		{
			new[] { "Games", "Arcade", "Puzzle", "Racing", "Sports" },
			new[] { "Media", "Music", "Pictures", "Videos" },
			new[] { "Marketplace", "New", "Popular", "Demos" },
			new[] { "System", "Display", "Audio", "Network" },
		};

		private InputManager input;
		private UiManager ui;
		private BaseScreen eventScreen;
		private BaseScreen dashboardScreen;
		private DashboardMenu dashboard;

		public Demo()
		{
			// The graphics device manager registers itself with the game, so no field needs to
			// hold it.
			new GraphicsDeviceManager( this ) { PreferredBackBufferWidth = 800, PreferredBackBufferHeight = 600 };
			Content.RootDirectory = "Content";

			input = new InputManager( this );
			Services.AddService( typeof( IInputManager ), input );
			Components.Add( input );
			ui = new UiManager( this );
			Components.Add( ui );
		}

		protected override void LoadContent()
		{
			ui.Theme = Content.Load<UiTheme>( "Theme" );

			eventScreen = new EventScreen( ui );
			dashboardScreen = new BaseScreen( ui );
			// The dashboard starts hidden, so at first only the event screen takes part.
			dashboardScreen.Panel.Visible = false;
			dashboard = new DashboardMenu( dashboardScreen.Panel ) { Left = 20, Width = 800, Height = 600 };

			foreach ( string[] entry in entries )
			{
				DashboardPreview preview = dashboard.AddEntry( entry[0] );
				for ( int i = 1; i < entry.Length; i++ )
					preview.AddItem().Text = entry[i];
			}
		}

		protected override void Update( GameTime gameTime )
		{
			base.Update( gameTime );

			ManagedKeyboard keys = input.Keyboard;
			ManagedGamePad pad = input.Gamepad;

			if ( keys.IsKeyJustPressed( Keys.Tab ) )
			{
				dashboardScreen.Panel.Visible = !dashboardScreen.Panel.Visible;
				// The event panel always takes the opposite visibility of the dashboard panel, so
				// one flag controls both and exactly one screen shows.
				eventScreen.Panel.Visible = !dashboardScreen.Panel.Visible;
			}

			// While the event screen is showing, the dashboard keys and buttons are ignored.
			if ( !dashboardScreen.Panel.Visible )
				return;

			// Each key and its matching gamepad button call the same dashboard method, so either
			// device drives the menu in the same way.
			if ( keys.IsKeyJustPressed( Keys.Up ) || pad.IsButtonJustPressed( Buttons.DPadUp ) )
				dashboard.ShiftNext();
			if ( keys.IsKeyJustPressed( Keys.Down ) || pad.IsButtonJustPressed( Buttons.DPadDown ) )
				dashboard.ShiftPrev();
			if ( keys.IsKeyJustPressed( Keys.Left ) || pad.IsButtonJustPressed( Buttons.DPadLeft ) )
				dashboard.SelectedItem.ShiftPrev();
			if ( keys.IsKeyJustPressed( Keys.Right ) || pad.IsButtonJustPressed( Buttons.DPadRight ) )
				dashboard.SelectedItem.ShiftNext();
			if ( keys.IsKeyJustPressed( Keys.Enter ) || pad.IsButtonJustPressed( Buttons.A ) )
				dashboard.SelectedItem.Hit();
			if ( keys.IsKeyJustPressed( Keys.Escape ) || pad.IsButtonJustPressed( Buttons.B ) )
				dashboard.SelectedItem.Return();
		}

		protected override void Draw( GameTime gameTime )
		{
			GraphicsDevice.Clear( Color.CornflowerBlue );
			base.Draw( gameTime );
		}
	}
}
