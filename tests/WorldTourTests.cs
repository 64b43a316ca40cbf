/*
 * Plays World Tour with GameRun, tapping pad buttons and setting private fields to place the green
 * circle. It checks locked levels, wall hits, the unlock file, pausing, the tour's end and each
 * level's starting point. lvlunlock.txt holds the unlock count as text; one test seeds it. A level
 * is picked by world (1 to 5) and gamemode (0 to 19).
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace WindowsGame1.Tests
{
    public class WorldTourTests
    {
        [Fact]
        public void ALevelIsPlayedFromTheGridAndPausedAndQuit()
        {
            GameRun run = new GameRun();
            IEnumerable<object> script()
            {
                yield return "Start";
                yield return "A";
                Assert.Equal("world tour", run.Get<string>("gametype"));
                // With the selector cancelled, the unlock count stays at 1.
                Guide.StorageDeviceSelectorCancelled = true;
                yield return 2;
                Assert.Equal(1, run.Get<int>("lvlunlock"));
                Guide.StorageDeviceSelectorCancelled = false;
                // Right then A picks a locked level: a dialogue line appears and gamemode stays
                // 20.
                yield return "Right";
                yield return "A";
                Assert.Equal("Beat earlier levels to unlock later ones", run.Get<string>("dialoguetext"));
                Assert.Equal(20, run.Get<int>("gamemode"));
                // Left then A starts world 1 at gamemode 0.
                yield return "Left";
                yield return "A";
                Assert.Equal(1, run.Get<int>("world"));
                Assert.Equal(0, run.Get<int>("gamemode"));
                // Past the 50 frames in which no fail counts; then onto level 1's wall.
                yield return 60;
                // (300, 250) is on level 1's wall. The circle goes back to (20, 20), fails becomes
                // 1 and the dialogue names the gamer.
                run.Set("greencircleX", 300f);
                run.Set("greencircleY", 250f);
                yield return 1;
                Assert.Equal(20f, run.Get<float>("greencircleX"));
                Assert.Equal(20f, run.Get<float>("greencircleY"));
                Assert.Equal(1, run.Get<int>("fails"));
                Assert.Equal("Tester ran into the wall.", run.Get<string>("dialoguetext"));
                // (550, 300) finishes level 1: gamemode becomes 1 and the unlock file now holds 2.
                run.Set("greencircleX", 550f);
                run.Set("greencircleY", 300f);
                yield return 2;
                Assert.Equal(1, run.Get<int>("gamemode"));
                Assert.Equal("2", File.ReadAllText(run.File("lvlunlock.txt")).Trim());
                yield return 40;
                // After 40 frames, Start pauses; B quits to the main menu and clears pausemode.
                yield return "Start";
                Assert.True(run.Get<bool>("pausemode"));
                yield return "B";
                Assert.False(run.Get<bool>("pausemode"));
                Assert.Equal("main menu", run.Get<string>("gametype"));
                Assert.Equal(20, run.Get<int>("gamemode"));
            }
            run.Run(script());
        }

        [Fact]
        public void TheLastLevelEndsTheTourAndStartsTheCredits()
        {
            GameRun run = new GameRun();
            Directory.CreateDirectory(Path.GetDirectoryName(run.File("lvlunlock.txt")));
            // Seeded with 100, the grid lets Start, A, Up, Left and A reach world 5 at gamemode
            // 19.
            File.WriteAllText(run.File("lvlunlock.txt"), "100\n");
            IEnumerable<object> script()
            {
                yield return "Start";
                yield return "A";
                yield return "Up";
                yield return "Left";
                yield return "A";
                Assert.Equal(5, run.Get<int>("world"));
                Assert.Equal(19, run.Get<int>("gamemode"));
                // Backing out of the storage selector still ends the tour, and saves nothing.
                Guide.StorageDeviceSelectorCancelled = true;
                // (400, 225) finishes that level, which ends the tour.
                run.Set("greencircleX", 400f);
                run.Set("greencircleY", 225f);
                yield return 2;
                Assert.Equal("world tour success", run.Get<string>("gametype"));
                Assert.Equal("100", File.ReadAllText(run.File("lvlunlock.txt")).Trim());
                Guide.StorageDeviceSelectorCancelled = false;
                // The fields are set back by hand to replay the finish with the selector working.
                // This time the file goes from 100 to 101.
                run.Set("gametype", "world tour");
                run.Set("world", 5);
                run.Set("gamemode", 19);
                run.Set("greencircleX", 400f);
                run.Set("greencircleY", 225f);
                yield return 2;
                Assert.Equal("world tour success", run.Get<string>("gametype"));
                Assert.Equal("101", File.ReadAllText(run.File("lvlunlock.txt")).Trim());
                // Start on the success screen opens the credits.
                yield return "Start";
                Assert.Equal("credits", run.Get<string>("gametype"));
            }
            run.Run(script());
        }

        [Fact]
        public void NoLevelHitsTheCircleAtItsResetPoint()
        {
            GameRun run = new GameRun();
            IEnumerable<object> script()
            {
                // Start reaches the main menu; setting gametype then skips the grid.
                yield return "Start";
                run.Set("gametype", "world tour");
                // Each of the 100 levels is set up with resetcircle, and dialoguetext is blanked
                // to one space. After 60 frames, an unchanged gamemode and text mean the circle
                // met neither a wall nor the finish. The message gives the world and the level
                // counted from 1.
                for (int world = 1; world <= 5; world++)
                {
                    for (int level = 0; level < 20; level++)
                    {
                        run.Set("world", world);
                        run.Set("gamemode", level);
                        run.Call("resetcircle");
                        run.Set("dialoguetext", " ");
                        yield return 60;
                        Assert.True(run.Get<int>("gamemode") == level && run.Get<string>("dialoguetext") == " ", "World " + world + " level " + (level + 1) + ": " + run.Get<string>("dialoguetext"));
                    }
                }
            }
            run.Run(script());
        }
    }
}
