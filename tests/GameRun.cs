using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using WindowsGame1;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsGame1.Tests
{
    /// <summary>
    /// Runs the real Game1 from its control screen with a script that plays the virtual pad, one
    /// step a frame: a button's name taps it, a number waits that many frames, an Action runs.
    /// Each run has a fresh storage root.
    /// </summary>
    public class GameRun : GameComponent
    {
        // Games are exited, never disposed: a collected one would dispose itself and crash SDL.
        static readonly List<Game1> finished = new List<Game1>();
        public readonly Game1 game;
        public readonly string storage = Directory.CreateTempSubdirectory().FullName;
        IEnumerator<object> steps;
        int wait;
        Exception failure;

        public GameRun()
            : base(new Game1())
        {
            game = (Game1)Game;
            finished.Add(game);
            Environment.SetEnvironmentVariable("STORAGE_ROOT", storage);
            Environment.SetEnvironmentVariable("GAMERTAG", "Tester");
            Guide.StorageDeviceSelectorCancelled = false;
            game.IsFixedTimeStep = false;
            game.Components.Add(this);
            VirtualPad.Attach();
            VirtualPad.Play("release");
        }

        public string File(string name)
        {
            return Path.Combine(storage, "WindowsGame1", name);
        }

        public T Get<T>(string field)
        {
            return (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
        }

        public void Set(string field, object value)
        {
            typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(game, value);
        }

        public void Call(string method)
        {
            typeof(Game1).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
        }

        /// <summary>
        /// Runs the game with the script; the game exits when the script ends, and whatever the
        /// script threw is thrown here.
        /// </summary>
        public void Run(IEnumerable<object> script)
        {
            steps = script.GetEnumerator();
            game.Run();
            if (failure != null)
                throw failure;
        }

        public override void Update(GameTime gameTime)
        {
            if (wait-- > 0)
                return;
            try
            {
                if (!steps.MoveNext())
                {
                    game.Exit();
                    return;
                }
                if (steps.Current is string button)
                {
                    // Pressed for three frames, released for three.
                    VirtualPad.Set(button, true);
                    steps = Then(steps, 3, (Action)(() => VirtualPad.Set(button, false)), 3);
                }
                else if (steps.Current is int frames)
                    wait = frames - 1;
                else
                    ((Action)steps.Current)();
            }
            catch (Exception e)
            {
                failure = e;
                game.Exit();
            }
        }

        static IEnumerator<object> Then(IEnumerator<object> rest, params object[] first)
        {
            foreach (object step in first)
                yield return step;
            while (rest.MoveNext())
                yield return rest.Current;
        }
    }
}
