// Stand-in for XNA 3.1's GameTime.TotalRealTime, which MonoGame lacks: the wall-clock time
// since the game process started.
using System;
using System.Diagnostics;

namespace Microsoft.Xna.Framework
{
    public static class GameTimeRealTime
    {
        static readonly Stopwatch realclock = Stopwatch.StartNew();

        extension(GameTime gameTime)
        {
            public TimeSpan TotalRealTime
            {
                get { return realclock.Elapsed; }
            }
        }
    }
}
