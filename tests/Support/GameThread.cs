/*
 * Run hands each test to the one thread that built the Game, blocks until the test ends there, and
 * rethrows its exception on the caller's thread.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;

namespace RensaRio.Tests.Support
{
    /// <summary>
    /// One MonoGame Game with a GraphicsDevice (under xvfb-run), living on its own thread: GL calls
    /// must stay on the thread that made the context, so every test hands its work to that thread.
    /// </summary>
    public static class GameThread
    {
        /// <summary>
        /// Run adds and Loop takes in order, so tests run one at a time.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static Game game;
        private static Exception startError;

        static GameThread()
        {
            // A background thread, so its endless loop does not keep the process alive.
            new Thread(Loop) { IsBackground = true }.Start();
        }

        private static void Loop()
        {
            try
            {
                game = new Game();
                new GraphicsDeviceManager(game);
                // One frame runs before any test, so the game is set up first.
                game.RunOneFrame();
            }
            catch (Exception e)
            {
                // The failure is kept for each test to report, and the loop still serves the
                // queue.
                startError = e;
            }

            // This blocks while the queue is empty; the queue is never completed.
            foreach (Action action in work.GetConsumingEnumerable())
                action();
        }

        public static void Run(Action<Game> test)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try
                    {
                        if (startError != null)
                            throw new InvalidOperationException("The test game did not start", startError);
                        test(game);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    // Set outside the try, so Wait returns even when the test throws.
                    done.Set();
                });
                done.Wait();
            }

            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }
    }
}
