using System;

namespace RensaRio.Gui
{
	/// <summary>
	/// Provides a mechanism for retaining a data strutcure in exchange for 
	/// changing how a user navigates that structure. Ideally, this class could 
	/// be implemented to control any old graph and the user provides methods 
	/// for how to navigate the graph.
	/// </summary>
	public class UiNavigateGraph
	{
		#region Fields
		UiNavigateNode root;
		UiNavigateNode current;
		#endregion

		#region Properties
		/// <summary>
		/// Gets the current for this instance.
		/// </summary>
		/// <value>The current.</value>
		public UiNavigateNode Current { get { return current; } }
		#endregion

		#region Constructors
		/// <summary>
		/// The root is kept so GoToRoot can always return, and it is the first current node.
		/// </summary>
		public UiNavigateGraph(UiNavigateNode root)
		{
			if (root == null)
			{
				throw new ArgumentNullException("root");
			}

			this.root = root;
			this.current = root;
		}
		#endregion

		#region Methods
		public bool GoLeft()
		{
			// At an edge the position stays put and false tells the caller the move failed.
			if (current.Left != null)
			{
				current = current.Left;
				return true;
			}

			return false;
		}

		public bool GoRight()
		{
			if (current.Right != null)
			{
				current = current.Right;
				return true;
			}

			return false;
		}

		public bool GoUp()
		{
			if (current.Up != null)
			{
				this.current = current.Up;
				return true;
			}

			return false;
		}

		public bool GoDown()
		{
			if (current.Down != null)
			{
				this.current = current.Down;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Always succeeds, since root can never be null after construction.
		/// </summary>
		public bool GoToRoot()
		{
			this.current = root;
			return true;
		}

		/// <summary>
		/// Puts the node between current and its old left neighbour, keeping both Left/Right links
		/// consistent. Example: A&lt;-&gt;B with current B; AddLeft(N) gives A&lt;-&gt;N&lt;-&gt;B.
		/// </summary>
		public void AddLeft(UiNavigateNode node, bool follow)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
            }

			if (current.Left != null)
			{
				// Relinks the old neighbour before current.Left is overwritten below; reversing
				// these steps would lose it.
				current.Left.Right = node;
				node.Left = current.Left;
			}

			current.Left = node;
			node.Right = current;
			
			// With follow set, the new node becomes current; otherwise current stays where it was.
			if (follow)
			{
				GoLeft();
			}
		}

		/// <summary>
		/// Mirror of AddLeft: the node goes between current and its old right neighbour.
		/// </summary>
		public void AddRight(UiNavigateNode node, bool follow)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			if (current.Right != null)
			{
				current.Right.Left = node;
				node.Right = current.Right;
			}

			current.Right = node;
			node.Left = current;

			if (follow)
			{
				GoRight();
			}
		}

		/// <summary>
		/// Same insertion on the vertical axis; links made on the other axis stay as they were.
		/// </summary>
		public void AddUp(UiNavigateNode node, bool follow)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			if (current.Up != null)
			{
				current.Up.Down = node;
				node.Up = current.Up;
			}

			current.Up = node;
			node.Down = current;

			if (follow)
			{
				GoUp();
			}
		}

		/// <summary>
		/// Mirror of AddUp: the node goes between current and its old lower neighbour.
		/// </summary>
		public void AddDown(UiNavigateNode node, bool follow)
		{
			if (node == null)
			{
				throw new ArgumentNullException("node");
			}

			if (current.Down != null)
			{
				current.Down.Up = node;
				node.Down = current.Down;
			}

			current.Down = node;
			node.Up = current;

			if (follow)
			{
				GoDown();
			}
		}
		#endregion
	}
}
