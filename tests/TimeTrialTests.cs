/*
 * Plays one time trial with GameRun: it enters from the main menu, finishes by placing the circle,
 * checks that the run's time is saved to highscore1.txt as minutes then seconds, then resets it to
 * 99 and 99.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace WindowsGame1.Tests
{
    public class TimeTrialTests
    {
        [Fact]
        public void ARunIsTimedAndItsBestTimeSavedAndReset()
        {
            GameRun run = new GameRun();
            IEnumerable<object> script()
            {
                yield return "Start";
                yield return "Down";
                // The selector is cancelled only for the A that enters the time trial screen; it
                // is restored so the finished run can write the file.
                Guide.StorageDeviceSelectorCancelled = true;
                yield return "A";
                Assert.Equal("time trial", run.Get<string>("gametype"));
                Guide.StorageDeviceSelectorCancelled = false;
                yield return "Up";
                yield return "A";
                Assert.Equal(0, run.Get<int>("gamemode"));
                // A gameclock under a second shows the clock starts with the run.
                Assert.True(run.Get<TimeSpan>("gameclock") < TimeSpan.FromSeconds(1));
                yield return 30;
                // Jumping to gamemode 19 with the circle at (475, 225) ends the trial; compare
                // holds the run's time.
                run.Set("gamemode", 19);
                run.Set("greencircleX", 475f);
                run.Set("greencircleY", 225f);
                yield return 2;
                Assert.Equal("time trial success", run.Get<string>("gametype"));
                TimeSpan time = run.Get<TimeSpan>("compare");
                Assert.True(time > TimeSpan.Zero);
                Assert.Equal(new[] { time.Minutes.ToString(), time.Seconds.ToString() }, File.ReadAllLines(run.File("highscore1.txt")));
                yield return "Start";
                Assert.Equal("time trial", run.Get<string>("gametype"));
                // Holding X, Y and both shoulders for three frames on the time trial screen writes
                // 99 and 99.
                VirtualPad.Play("hold X Y LeftShoulder RightShoulder");
                yield return 3;
                VirtualPad.Play("release");
                Assert.Equal(new[] { "99", "99" }, File.ReadAllLines(run.File("highscore1.txt")));
            }
            run.Run(script());
        }
    }
}
