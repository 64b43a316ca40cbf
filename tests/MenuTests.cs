using System.Collections.Generic;
using System.IO;
using Xunit;

namespace WindowsGame1.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOnTheControlScreenSignsInAndLoadsProgress()
        {
            GameRun run = new GameRun();
            Directory.CreateDirectory(Path.GetDirectoryName(run.File("lvlunlock.txt")));
            File.WriteAllText(run.File("lvlunlock.txt"), "7\n");
            IEnumerable<object> script()
            {
                yield return 5;
                Assert.Equal("control screen", run.Get<string>("gametype"));
                yield return "Start";
                Assert.Equal("main menu", run.Get<string>("gametype"));
                Assert.Equal("Tester", run.Get<string>("gamer"));
                Assert.Equal(7, run.Get<int>("lvlunlock"));
            }
            run.Run(script());
        }
    }
}
