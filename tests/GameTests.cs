using System.Reflection;
using Xunit;

namespace GameName1
{
    // One class, so xunit runs these one at a time: the grid, score and deaths live in Globals.
    public class GameTests
    {
        // Builds the grid the way the program does: Initialize links every tile and LoadContent runs.
        static Game1 startGame()
        {
            Game1 game = new Game1();
            game.RunOneFrame();
            return game;
        }

        // The recompute Game1 runs after a click.
        static void updateConnections(Game1 game)
        {
            typeof(Game1).GetMethod("updateConnections", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, null);
        }

        static void click(int column, int row, int button, int times)
        {
            for (int i = 0; i < times; i++)
            {
                Globals.tiles[column, row].getClicked(button);
            }
        }

        // Runs a train until it scores or crashes; returns { score gained, deaths added }.
        static int[] drive(Train train)
        {
            int score = Globals.score;
            int deaths = Globals.deaths;
            for (int i = 0; i < 5000 && Globals.score == score && Globals.deaths == deaths; i++)
            {
                train.update();
            }
            return new int[] { Globals.score - score, Globals.deaths - deaths };
        }

        [Fact]
        public void trainOnUntouchedGridReachesItsExit()
        {
            using (Game1 game = startGame())
            {
                for (int row = 0; row < Globals.height; row++)
                {
                    Assert.Equal(new int[] { 1, 0 }, drive(new Train(row, row % 3)));
                }
            }
        }

        [Fact]
        public void clickTurnsPieceAndConnectionsFollowItsOpenSides()
        {
            using (Game1 game = startGame())
            {
                click(4, 3, Tile.up, 1);
                click(4, 4, Tile.left, 1);
                Assert.Equal("360deg", Globals.tiles[4, 3].image);
                Assert.Equal("vertical", Globals.tiles[4, 4].image);
                updateConnections(game);

                Tile turned = Globals.tiles[4, 3];
                Assert.Same(Globals.tiles[5, 3], turned.connection1);
                Assert.Same(Globals.tiles[4, 4], turned.connection2);
                Assert.Contains(turned, new Tile[] { Globals.tiles[5, 3].connection1, Globals.tiles[5, 3].connection2 });
                Assert.Contains(turned, new Tile[] { Globals.tiles[4, 4].connection1, Globals.tiles[4, 4].connection2 });
                Assert.DoesNotContain(turned, new Tile[] { Globals.tiles[3, 3].connection1, Globals.tiles[3, 3].connection2 });
                Assert.DoesNotContain(turned, new Tile[] { Globals.tiles[4, 2].connection1, Globals.tiles[4, 2].connection2 });
            }
        }

        [Fact]
        public void curvesLeadToAnotherRowWhichScoresOnlyItsOwnColour()
        {
            using (Game1 game = startGame())
            {
                // Row 3 turns down at column 5 and carries on left along row 4, whose colour is 4 % 3 = 1.
                click(5, 3, Tile.up, 1);
                click(5, 4, Tile.left, 3);
                updateConnections(game);

                Assert.Equal(new int[] { 1, 0 }, drive(new Train(3, 1)));
                Assert.Equal(new int[] { 0, 1 }, drive(new Train(3, 0)));
            }
        }

        [Fact]
        public void crashesCountAsDeaths()
        {
            using (Game1 game = startGame())
            {
                // Row 5: a vertical piece next to the entry does not connect.
                click(8, 5, Tile.left, 1);
                // Row 0: a curve up runs off the top.
                click(5, 0, Tile.left, 2);
                // Row 6: a curve down runs off the bottom.
                click(5, 6, Tile.up, 1);
                // Row 2 turns down into row 3 and back right, out of the entry side.
                click(5, 2, Tile.up, 1);
                click(5, 3, Tile.left, 2);
                updateConnections(game);

                Train train = new Train(5, 2);
                Assert.Equal(new int[] { 0, 1 }, drive(train));
                Assert.Equal(8, (train.x - Globals.leftBuffer) / 64);
                train = new Train(0, 0);
                Assert.Equal(new int[] { 0, 1 }, drive(train));
                Assert.Equal(Globals.topBuffer, train.y);
                train = new Train(6, 0);
                Assert.Equal(new int[] { 0, 1 }, drive(train));
                Assert.Equal(Globals.topBuffer + Globals.height * 64, train.y);
                train = new Train(2, 2);
                Assert.Equal(new int[] { 0, 1 }, drive(train));
                Assert.Equal(Globals.leftBuffer + Globals.width * 64, train.x);
            }
        }
    }
}
