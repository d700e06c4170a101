/*
 * Checks UiNavigateGraph moves and insertions, UiPadding merging and rectangle maths, and
 * UiManager.GetScaledPadding. The padding numbers show the constructor order is top, bottom, left,
 * right, and that scaling drops fractions.
 */
using Microsoft.Xna.Framework;
using RensaRio.Gui;
using RensaRio.Gui.Elements;
using RensaRio.Gui.Layout;
using RensaRio.Tests.Support;
using Xunit;

namespace RensaRio.Tests.Gui
{
    public class HelperTests
    {
        [Fact]
        public void NavigateGraphMovesAndInsertsNodes()
        {
            UiNavigateNode a = new UiNavigateNode(new UiElement()), b = new UiNavigateNode(new UiElement());
            UiNavigateNode c = new UiNavigateNode(new UiElement()), up = new UiNavigateNode(new UiElement());
            UiNavigateGraph graph = new UiNavigateGraph(a);
            // The true flag on AddRight moves Current to the new node. AddLeft with false leaves
            // Current on b but splices c in between a and b.
            graph.AddRight(b, true);
            Assert.Same(b, graph.Current);
            graph.AddLeft(c, false);
            Assert.Same(b, graph.Current);
            Assert.Same(c, a.Right);
            Assert.Same(a, c.Left);
            Assert.Same(b, c.Right);

            // Nothing lies to the right of b, so GoRight returns false and Current stays put.
            Assert.False(graph.GoRight());
            graph.AddUp(up, false);
            Assert.True(graph.GoUp());
            Assert.False(graph.GoUp());
            // Links run both ways: GoDown from up comes back to b, and GoLeft from b reaches c.
            Assert.True(graph.GoDown());
            Assert.True(graph.GoLeft());
            Assert.Same(c, graph.Current);
            Assert.True(graph.GoToRoot());
            Assert.Same(a, graph.Current);
            Assert.Throws<System.ArgumentNullException>(() => graph.AddDown(null, false));
        }

        [Fact]
        public void PaddingMergesInflatesAndDeflates()
        {
            UiPadding a = new UiPadding(2, 0, 5, 1), b = new UiPadding(3, 4, 1, 1);
            // The merges pick the larger or the smaller value side by side.
            Assert.True(a.MaxMerge(b) == new UiPadding(3, 4, 5, 1));
            Assert.True(a.MinMerge(b) == new UiPadding(2, 0, 1, 1));
            Rectangle rect = new Rectangle(0, 0, 10, 10);
            // With top 2, bottom 0, left 5 and right 1, inflating (0, 0, 10, 10) moves X by -5 and
            // Y by -2 and grows width by 6 and height by 2; deflating does the reverse. rect is a
            // struct and stays unchanged.
            Assert.Equal(new Rectangle(-5, -2, 16, 12), a.InflateRectangle(rect));
            Assert.Equal(new Rectangle(5, 2, 4, 8), a.DeflateRectangle(rect));
            Assert.Equal(new Rectangle(0, 0, 10, 10), rect);
            Assert.True(new UiPadding { All = 4 } == new UiPadding(4));
        }

        [Fact]
        public void ScaledPaddingFollowsTheAxis()
        {
            GameThread.Run(game =>
            {
                UiManager manager = new UiManager(game) { ElementScale = new Vector2(1.5f, 2) };
                UiPadding padding = new UiPadding(10, 11, 3, 5);
                // Both scales top and bottom by Y = 2 and left and right by X = 1.5, dropping
                // fractions, so 3 becomes 4 and 5 becomes 7. X applies 1.5 to all four sides, so
                // 11 becomes 16. None returns the padding unchanged.
                Assert.True(manager.GetScaledPadding(UiScaleAxis.Both, padding) == new UiPadding(20, 22, 4, 7));
                Assert.True(manager.GetScaledPadding(UiScaleAxis.X, padding) == new UiPadding(15, 16, 4, 7));
                Assert.True(manager.GetScaledPadding(UiScaleAxis.None, padding) == padding);
            });
        }
    }
}
