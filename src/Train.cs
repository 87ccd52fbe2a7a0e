/*
 * Moves one train a pixel per update along the track and reports crashes and arrivals by changing
 * Globals.deaths or Globals.score, which Game1 watches. x is the left edge of the 64-pixel span
 * the train is drawn in, and y is the vertical center of its row. targetTile is the next tile on
 * its path and previousTile the one it left. Each update moves the train; checkTarget then judges
 * the new position and, on entering targetTile, picks the tile after it; updateVelocity turns the
 * train when it reaches its target point.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameName1
{
    class Train
    {
        public int x;
        public int y;
        private int dx;
        private int dy;
        /// <summary>
        /// Next turning point in pixels; targets are 64 apart, so they fall on cell left edges in x
        /// and on row centers in y.
        /// </summary>
        private int targetX;
        private int targetY;
        private Tile targetTile;
        private Tile previousTile;
        /// <summary>
        /// Index into colors; it is also compared with row % colors.Length on reaching the left
        /// wall.
        /// </summary>
        private int trainType;
        /// <summary>
        /// With a speed of 1, each axis-aligned move lands exactly on targetX and targetY, which
        /// the equality test in updateVelocity needs.
        /// </summary>
        private int speed = 1;
        public static Color[] colors = { Color.Red, Color.Cyan, Color.DarkGreen };
        public Train()
        {
            x = 0;
            y = 0;
            targetX = x - 64;
            targetY = y;
            dx = -1;
            dy = 0;
        }
        public Train(int Y, int color)
        {
            // Starts just right of the grid in row Y: for Y = 2, x = 10*64+80 = 720 and y =
            // 2*64+16+32 = 176, and the first target point is x = 656.
            x = Globals.width*64+Globals.leftBuffer;
            y = Y*64+Globals.topBuffer + 32;
            dx = -1;
            dy = 0;
            targetX = x - 64;
            targetY = y;
            // Heads for the second-to-last column, having come from the last one.
            targetTile = Globals.tiles[Globals.width-2, Y];
            previousTile = Globals.tiles[Globals.width-1, Y];
            trainType = color;
        }

        public void draw()
        {
            Globals.spriteBatch.Draw(Globals.textures["train"], new Rectangle(x + 12, y-20, 40,40), colors[trainType]);
        }

        public void checkTarget()
        {
            // Current cell from the pixel position; for example, x = 655 gives (655-80)/64 = 8,
            // column 8.
            int X = (x - Globals.leftBuffer)/ 64;
            int Y = (y - Globals.topBuffer)/ 64;
            // Leaving the grid vertically or running back out of the right side counts as a death.
            if (y <= Globals.topBuffer || y >= Globals.topBuffer + Globals.height*64) //if the train is above or below the grid
            {
                Globals.deaths++;
            }
            else if (dx == 1 && x >= Globals.width * 64 + Globals.leftBuffer) //if it hits the right wall
            {
                Globals.deaths++;
            }
            else if(x <= Globals.leftBuffer)   //if the train makes it to the left wall
            {
                // Arriving scores only in the row whose left-column tint matches the train: row 4
                // scores for color index 4 % 3 = 1.
                if (trainType == Y % colors.Length)  //check the color
                {
                    Globals.score++;
                }
                else
                {
                    Globals.deaths++;
                }
            }
            else if (Globals.tiles[X, Y] == targetTile) //if the train makes it to the next tile in its path
            {
                // True when targetTile is one of previousTile's two connections; otherwise the
                // train has run onto a piece that does not join the one it left, and it dies.
                if (!(targetTile != previousTile.connection1 && targetTile != previousTile.connection2)) //didnt lose
                {
                    // The exit is the open side whose neighbor is not the tile the train came
                    // from; for example, a 90deg piece entered from the right leaves upward, and
                    // one entered from above leaves to the right.
                    if (targetTile.image == "horizontal")
                    {
                        if(targetTile.neighbors[Tile.left] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.left];
                        }
                        else if (targetTile.neighbors[Tile.right] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.right];
                            
                        }
                    }
                    else if (targetTile.image == "vertical")
                    {
                        if (targetTile.neighbors[Tile.up] != previousTile )
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.up];
                        }
                        else if (targetTile.neighbors[Tile.down] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.down];
                        }
                    }
                    else if (targetTile.image == "90deg")
                    {
                        if (targetTile.neighbors[Tile.up] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.up];
                        }
                        else if (targetTile.neighbors[Tile.right] != previousTile )
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.right];
                        }
                    }
                    else if (targetTile.image == "180deg")
                    {
                        if (targetTile.neighbors[Tile.up] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.up];
                        }
                        else if (targetTile.neighbors[Tile.left] != previousTile )
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.left];
                        }
                    }
                    else if (targetTile.image == "270deg")
                    {
                        if (targetTile.neighbors[Tile.down] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.down];
                        }
                        else if (targetTile.neighbors[Tile.left] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.left];
                        }
                    }
                    else if (targetTile.image == "360deg")
                    {
                        if (targetTile.neighbors[Tile.down] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.down];
                        }
                        else if (targetTile.neighbors[Tile.right] != previousTile)
                        {
                            previousTile = targetTile;
                            targetTile = targetTile.neighbors[Tile.right];
                        }
                    }
                }
                else
                {
                    Globals.deaths++;
                }
            }
        }

        public void updateVelocity()
        {
            // Turns only at the exact target point. The direction comes from where targetTile lies
            // relative to previousTile, and the target then moves one cell further that way.
            if (x == targetX && y == targetY)
            {
                if (previousTile.neighbors[Tile.left] == targetTile)
                {
                    targetX -= 64;
                    dx = -1;
                    dy = 0;
                }
                else if (previousTile.neighbors[Tile.right] == targetTile)
                {
                    targetX += 64;
                    dx = 1;
                    dy = 0;
                }
                else if (previousTile.neighbors[Tile.up] == targetTile)
                {
                    targetY -= 64;
                    dx = 0;
                    dy = -1;
                }
                else if (previousTile.neighbors[Tile.down] == targetTile)
                {
                    targetY += 64;
                    dx = 0;
                    dy = 1;
                }
            }
        }
        
        public void update()
        {
            
            x += speed * dx;
            y += speed * dy;
            checkTarget();
            updateVelocity();
        }
        
    }
}
