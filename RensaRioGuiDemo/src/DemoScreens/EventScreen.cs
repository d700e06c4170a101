using RensaRio.Gui;
using RensaRio.Gui.Elements;

namespace RensaRio.Gui.Demo.DemoScreens
{
	/// <summary>
	/// Demo of three ways to react to one mouse press as it passes through nested panels; each row
	/// of panels uses one handler so the rows can be compared.
	/// </summary>
	public class EventScreen : BaseScreen
	{
		public EventScreen( UiManager manager ) : base( manager )
		{
			Initialize();
		}

		private void Initialize()
		{
			// Build Three panels with different conditional event handling.
			//
			BuildPanels( 0, new UiEventHandler( MousePressNoTargetCheck ) );
			BuildPanels( 1, new UiEventHandler( MousePressTargetCheck ) );
			BuildPanels( 2, new UiEventHandler( MousePressSetHandeled ) );
		}

		private void BuildPanels( int index, UiEventHandler handler )
		{
			// The parent panel in each set
			//
			UiPanel panel1 = new UiPanel( Panel );
			panel1.Width = 580;
			panel1.Height = 120;
			panel1.Left = 10;
			// Rows are 130 apart so each 120-high stack leaves a 10 gap; index 2 starts at Top
			// 280.
			panel1.Top = 10 + index * 130;
			panel1.Name = "Panel1";
			panel1.Text = panel1.Name;
			panel1.TextAlign = UiAlignStyle.MiddleCenter;
			panel1.MousePress += handler;
			panel1.Click += MouseRelease;

			// Second panel.
			//
			UiPanel panel2 = new UiPanel( panel1 );
			panel2.Width = 560;
			panel2.Height = 80;
			panel2.Left = 10;
			panel2.Top = 10;
			panel2.Name = "Panel2";
			panel2.Text = panel2.Name;
			panel2.TextAlign = UiAlignStyle.MiddleCenter;
			panel2.MousePress += handler;
			panel2.Click += MouseRelease;

			// Third panel.
			//
			UiPanel panel3 = new UiPanel( panel2 );
			panel3.Width = 540;
			panel3.Height = 40;
			panel3.Left = 10;
			panel3.Top = 10;
			panel3.Name = "Panel3";
			panel3.Text = panel3.Name;
			panel3.TextAlign = UiAlignStyle.MiddleCenter;
			panel3.MousePress += handler;
			panel3.Click += MouseRelease;
		}

		private void MousePressNoTargetCheck( object sender, UiEventArgs args )
		{
			// Unconditional event handlers fill see the mouse press
			// regardless of target as it tunnels down to the target.
			//
			UiElement element = sender as UiElement;
			element.Text = string.Format( "{0} Pressed Target={1}", element.Name, args.Target.Name );
		}

		private void MousePressTargetCheck( object sender, UiEventArgs args )
		{
			// Conditional event handlers check to see if they were
			// the target of the event before acting on it.
			//
			if ( args.Target == sender )
			{
				UiElement element = sender as UiElement;
				element.Text = string.Format( "{0} Pressed Target={1}", element.Name, args.Target.Name );
			}
		}

		private void MousePressSetHandeled( object sender, UiEventArgs args )
		{
			// Event handlers can mark the event handeled so that the
			// event will stop propigating to the target.
			//
			UiElement element = sender as UiElement;
			element.Text = string.Format( "{0} Pressed Target={1}", element.Name, args.Target.Name );

			// Once set, panels further down the nesting than this one never see the press, so only
			// the outermost panel's caption changes in this row.
			args.Handeled = true;
		}

		private void MouseRelease( object sender, UiEventArgs args )
		{
			// Provide a release handler so the mouse press text will clear.
			// 
			UiElement element = sender as UiElement;
			// Restores the caption that BuildPanels set, since Text starts equal to Name.
			element.Text = element.Name;
		}
	}
}
