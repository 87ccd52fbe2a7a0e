/*
 * Static state shared by Game1, Tile and Train: the tile grid, textures by name, the score and
 * death counters, the sprite batch, and the grid layout in pixels.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace GameName1
{
    class Globals
    {

        public static Tile[,] tiles;
        public static Dictionary<string, Texture2D> textures;
        public static int deaths = 0;
        public static int score = 0;
        public static SpriteBatch spriteBatch;
        public Globals()
        {
        }
        /// <summary>
        /// Order in which Tile.getClicked cycles pieces.
        /// </summary>
        public static string[] images = { "horizontal", "vertical", "90deg", "180deg", "270deg", "360deg" };
        public static int leftBuffer = 5*16;
        public static int topBuffer = 16;
        public static int width = 10;
        public static int height = 7;
    } 
}
