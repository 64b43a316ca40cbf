/*
 * Drives Game1's menus with GameRun scripts and checks its private fields, such as gametype and
 * gamemode, by reflection after each step. Each test builds a fresh GameRun, which means a new
 * game, an empty storage root and the gamertag "Tester", then hands its script to Run. The
 * script's code runs inside the game's update loop, so a failed assertion exits the game and is
 * rethrown by Run.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace WindowsGame1.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOnTheControlScreenSignsInAndLoadsProgress()
        {
            GameRun run = new GameRun();
            // File only builds the path under the storage root, so its folder is made before the
            // unlock file is seeded with 7.
            Directory.CreateDirectory(Path.GetDirectoryName(run.File("lvlunlock.txt")));
            File.WriteAllText(run.File("lvlunlock.txt"), "7\n");
            // Code between yields runs in GameRun.Update, so each assertion sees the game after
            // the frames the previous step took.
            IEnumerable<object> script()
            {
                yield return 5;
                Assert.Equal("control screen", run.Get<string>("gametype"));
                // Tapping Start on the control screen signs in. After it, gamer holds "Tester" and
                // lvlunlock holds 7, read from the seeded file.
                yield return "Start";
                Assert.Equal("main menu", run.Get<string>("gametype"));
                Assert.Equal("Tester", run.Get<string>("gamer"));
                Assert.Equal(7, run.Get<int>("lvlunlock"));
                // The first frame after sign-in again, with the player backing out of the selector.
                run.Set("loadedprogress", false);
                // The cleared flag is set again on the next frame even when no device is given,
                // and lvlunlock keeps 7.
                Guide.StorageDeviceSelectorCancelled = true;
                yield return 1;
                Assert.True(run.Get<bool>("loadedprogress"));
                Assert.Equal(7, run.Get<int>("lvlunlock"));
            }
            run.Run(script());
        }

        [Fact]
        public void HowToPlayShowsThreePagesThenTheMainMenu()
        {
            GameRun run = new GameRun();
            IEnumerable<object> script()
            {
                // Start reaches the main menu; two Downs then A open the first page, gamemode 100.
                yield return "Start";
                yield return "Down";
                yield return "Down";
                yield return "A";
                Assert.Equal(100, run.Get<int>("gamemode"));
                yield return "A";
                Assert.Equal(101, run.Get<int>("gamemode"));
                yield return "A";
                Assert.Equal(102, run.Get<int>("gamemode"));
                // A on the third page, gamemode 102, returns to the main menu at gamemode 20.
                yield return "A";
                Assert.Equal(20, run.Get<int>("gamemode"));
                Assert.Equal("main menu", run.Get<string>("gametype"));
            }
            run.Run(script());
        }

        [Fact]
        public void TheCreditsEndpointReturnsToTheControlScreen()
        {
            GameRun run = new GameRun();
            IEnumerable<object> script()
            {
                yield return "Start";
                yield return "Up";
                yield return "Up";
                yield return "A";
                Assert.Equal("credits", run.Get<string>("gametype"));
                // Entry 88 of the credits array ends with the signed-in gamertag.
                Assert.Equal("Dedicated Player -    Tester", run.Get<string[]>("credits")[88]);
                yield return 10;
                // After ten frames creditmove has gone below 605, so the credits are moving.
                Assert.True(run.Get<int>("creditmove") < 605);
                // With the green circle at (740, 60), the game is back on the control screen
                // within two frames.
                run.Set("greencircleX", 740f);
                run.Set("greencircleY", 60f);
                yield return 2;
                Assert.Equal("control screen", run.Get<string>("gametype"));
            }
            run.Run(script());
        }

        [Fact]
        public void QuitEndsTheProgram()
        {
            GameRun run = new GameRun();
            IEnumerable<object> script()
            {
                yield return "Start";
                yield return "Up";
                yield return "A";
                // Exit ends the update loop, so this wait is never finished and Assert.Fail runs
                // only if the game outlives 60 more frames. Run then returns with no failure.
                yield return 60;
                Assert.Fail("Quit did not end the game");
            }
            run.Run(script());
        }
    }
}
