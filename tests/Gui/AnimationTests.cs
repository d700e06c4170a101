/*
 * Drives UiElement's animation controllers by hand and checks their eased values frame by frame. A
 * UiControllerCollection runs its controllers on each update over a snapshot, so a controller
 * added during an update waits for the next one, and RemoveByType clears a whole kind. Frames go
 * through UiElement.Update with a GameTime whose elapsed time is the frame length. That lets the
 * tests check that each finished animation raises StopAnimation once and leaves the controller
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using RensaRio.Gui;
using RensaRio.Gui.Animation;
using RensaRio.Gui.Controller;
using RensaRio.Gui.Elements;
using Xunit;

namespace RensaRio.Tests.Gui
{
    public class AnimationTests
    {
        /// <summary>
        /// Test controller that logs every dt it gets. Once Owner and Added are both set, it swaps
        /// itself for Added inside its own Update, which changes the collection while it is being
        /// updated.
        /// </summary>
        private class Counter : UiController
        {
            public List<float> Steps = new List<float>();
            public UiControllerCollection Owner;
            public UiController Added;
            public override void Update(float dt)
            {
                Steps.Add(dt);
                if (Owner != null && Added != null)
                {
                    Owner.Remove(this);
                    Owner.Add(Added);
                }
            }
        }

        /// <summary>
        /// Calls element.Update frames times, each with an elapsed time of milliseconds and a zero
        /// total time, so progress depends only on the summed elapsed time.
        /// </summary>
        private static void Run(UiElement element, float milliseconds, int frames)
        {
            for (int i = 0; i < frames; i++)
                element.Update(new GameTime(System.TimeSpan.Zero, System.TimeSpan.FromMilliseconds(milliseconds)));
        }

        [Fact]
        public void ControllerCollectionUpdatesASnapshotAndRemovesByType()
        {
            Counter later = new Counter();
            UiControllerCollection controllers = new UiControllerCollection();
            Counter first = new Counter { Owner = controllers, Added = later };
            controllers.Add(first);
            // During this update first removes itself and adds later. later must not run until the
            // next update, and the collection ends up holding only later.
            controllers.Update(5);
            Assert.Equal(new[] { 5f }, first.Steps);
            Assert.Empty(later.Steps);
            Assert.Same(later, Assert.Single(controllers));

            AnimatePosition move = new AnimatePosition(new UiElement());
            controllers.Add(move);
            // Remove returns the controller it was given, even though first already left the
            // collection in its own Update.
            Assert.Same(first, controllers.Remove(first));
            // Only later is a Counter now, so this leaves the AnimatePosition alone.
            controllers.RemoveByType<Counter>();
            Assert.Same(move, Assert.Single(controllers));
        }

        [Fact]
        public void AnimationsFollowTheEasedProgressAndStopOnce()
        {
            UiElement element = new UiElement { Color = new Vector3(0.5f) };
            AnimatePosition move = new AnimatePosition(element, Vector2.Zero, new Vector2(100, 40), 100) { SetY = false };
            AnimateOpacity fade = new AnimateOpacity(element) { StartOpacity = 1, EndOpacity = 0, Duration = 100, EaseFunction = EaseFunctions.SineOut };
            AnimateColor tint = new AnimateColor(element) { EndColor = Vector3.One, Duration = 200, SetG = false };
            int stops = 0;
            foreach (AnimateComponent animation in new AnimateComponent[] { move, fade, tint })
            {
                element.Controllers.Add(animation);
                animation.StopAnimation += a => stops++;
                animation.Start();
            }

            // After 50 ms move is halfway at X 50, while SetY = false keeps Y at 0 despite the
            // target 40. The SineOut fade reads 1 - sin(0.5 * pi/2). The 200 ms tint is a quarter
            // done, so R and B read 0.25, and G keeps the element's 0.5 because SetG is false.
            Run(element, 50, 1);
            Assert.Equal(new Vector2(50, 0), element.Location);
            Assert.Equal(1 - (float)System.Math.Sin(System.Math.PI / 4), element.Opacity, 5);
            Assert.Equal(new Vector3(0.25f, 0.5f, 0.25f), element.Color);

            Run(element, 50, 1);
            Assert.Equal(new Vector2(100, 0), element.Location);
            Assert.Equal(0f, element.Opacity, 5);
            // move and fade have finished and raised StopAnimation once each; tint is only halfway
            // through its 200 ms.
            Assert.Equal(2, stops);
            // Three more 100 ms frames run past the tint's end, and the count reaching exactly 3
            // shows each animation stops once, not once per extra frame.
            Run(element, 100, 3);
            Assert.Equal(new Vector3(1, 0.5f, 1), element.Color);
            Assert.Equal(3, stops);
            // BackOut overshoots past 1 before settling on 1 at the end.
            Assert.True(EaseFunctions.BackOut(0.7f) > 1);
            Assert.Equal(1f, EaseFunctions.BackOut(1), 5);
        }

        [Fact]
        public void ElementHelpersReachTheirTargetsAndReplaceTheirKind()
        {
            UiElement element = new UiElement { Size = new Vector2(10, 10) };
            element.SlideTo(new Vector2(100, 0), 100);
            element.FadeOut(100);
            element.InflateTo(new Vector2(30, 20), 100);
            // Each helper adds one controller of its own kind: position, opacity and size.
            Assert.Equal(3, element.Controllers.Count);

            Run(element, 50, 1);
            Assert.Equal(new Vector2(50, 0), element.Location);
            // A second SlideTo and a FadeTo replace the running slide and fade instead of adding
            // to them, so the count stays at 3. The new slide starts from the current (50, 0).
            element.SlideTo(new Vector2(50, 100), 100);
            element.FadeTo(0.5f, 50);
            Assert.Equal(3, element.Controllers.Count);

            // Two 50 ms frames finish all three: the new 100 ms slide, the 50 ms fade and the
            // first 100 ms inflate. Finished animations leave the controller list.
            Run(element, 50, 2);
            Assert.Equal(new Vector2(50, 100), element.Location);
            Assert.Equal(0.5f, element.Opacity, 5);
            Assert.Equal(new Vector2(30, 20), element.Size);
            Assert.Empty(element.Controllers);
            // One 10 ms frame matching the 10 ms duration lands the opacity exactly on 1.
            element.FadeIn(10);
            Run(element, 10, 1);
            Assert.Equal(1f, element.Opacity);
        }
    }
}
