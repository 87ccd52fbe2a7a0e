/*
 * Models one grid cell holding a track piece named by image, with links to up to four neighbors
 * and up to two connections to neighbors whose pieces open toward it. Each piece opens two sides:
 * horizontal left and right, vertical up and down, 90deg up and right, 180deg up and left, 270deg
 * down and left, 360deg down and right. updateConnections recomputes the connections from this
 * tile's image and its neighbors' images, so after any image change the game recomputes them on
 * all tiles.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GameName1
{
    class Tile
    {
        /// <summary>
        /// Indices into neighbors; getClicked also receives up or left as its click value.
        /// </summary>
        public static int up = 0;
        public static int left = 1;
        public static int down = 2;
        public static int right = 3;
        public Tile[] neighbors;
        public Tile connection1;
        public Tile connection2;
        public string image = "horizontal";
        /// <summary>
        /// Starts at 0, the position of "horizontal" in Globals.images, which matches the initial
        /// image.
        /// </summary>
        private int imageIndex;
        public Tile()
        {
            connection1 = null;
            connection2 = null;
            neighbors = new Tile[4];
            for (int i = 0; i < 4; i++)
                neighbors[i] = null;
        }
        public void setNeighbor(int position, Tile t)
        {
            neighbors[position] = t;
        }
        public void draw(int x, int y)
        {
            // Grid coordinates become pixels: column 2, row 1 draws at (2*64+80, 1*64+16) = (208,
            // 80).
            Globals.spriteBatch.Draw(Globals.textures[image], new Vector2(x*64 +Globals.leftBuffer, y*64 + Globals.topBuffer), Color.White);
        }
        public void draw(int x, int y, Color c)
        {
            Globals.spriteBatch.Draw(Globals.textures[image], new Vector2(x * 64 + Globals.leftBuffer, y * 64 + Globals.topBuffer), c);
        }
        public bool connects(Tile other)
        {
            return false;
        }
        public void updateConnections()
        {
            // Sides are checked right, then left, then up and down only while a slot is free. Each
            // helper fills connection1 first, then connection2; for example, a horizontal tile
            // with both sides matching gets its right neighbor in connection1 and its left
            // neighbor in connection2.
            connection1 = null;
            connection2 = null;
            rightNeighbor();
            leftNeighbor();
            if(connection2 == null)
                upNeighbor();
            if (connection2 == null)
                downNeighbor();
        }
        private void rightNeighbor()
        {
            if (neighbors[right] == null)
                return;
            // A link needs both sides open: this piece toward the right and the right neighbor
            // toward the left.
            if (image == "horizontal" || image == "90deg" || image == "360deg")
            {
                if (neighbors[right].image == "horizontal" || neighbors[right].image == "270deg" || neighbors[right].image == "180deg")
                {
                    if (connection1 != null && connection2 == null)
                        connection2 = neighbors[right];
                    else
                        connection1 = neighbors[right];
                }
            }
        }
        private void leftNeighbor()
        {
            if (neighbors[left] == null)
                return;
            if (image == "horizontal" || image == "180deg" || image == "270deg")
            {
                if (neighbors[left].image == "horizontal" || neighbors[left].image == "90deg" || neighbors[left].image == "360deg")
                {
                    if (connection1 != null && connection2 == null)
                        connection2 = neighbors[left];
                    else
                        connection1 = neighbors[left];
                }
            }
        }
        private void upNeighbor()
        {
            if (neighbors[up] == null)
                return;
            if (image == "vertical" || image == "90deg" || image == "180deg")
            {
                if (neighbors[up].image == "vertical" || neighbors[up].image == "360deg" || neighbors[up].image == "270deg")
                {
                    if (connection1 != null && connection2 == null)
                        connection2 = neighbors[up];
                    else
                        connection1 = neighbors[up];
                }
            }
        }
        private void downNeighbor()
        {
            if (neighbors[down] == null)
                return;
            if (image == "vertical" || image == "270deg" || image == "360deg")
            {
                if (neighbors[down].image == "vertical" || neighbors[down].image == "90deg" || neighbors[down].image == "180deg")
                {
                    if (connection1 != null && connection2 == null)
                        connection2 = neighbors[down];
                    else
                        connection1 = neighbors[down];
                }
            }
        }
        public void getClicked(int click)
        {
            // A value of 0 (left click) steps back, wrapping from index 0 to the last piece; any
            // other value steps forward, wrapping from the last piece to 0 by the modulo.
            if (click == 0)
            {
                
                imageIndex--;
                if(imageIndex < 0)
                {
                    imageIndex = Globals.images.Length-1;
                }
            }
            else
            {
                imageIndex++;
                imageIndex %= Globals.images.Length;
            }
            image = Globals.images[imageIndex];
            updateConnections();
        }
    }
}
