/*
 * Runs the game as an XNA Game: a title picture until the left button is pressed, then a grid of
 * track tiles that the player turns with mouse clicks while trains enter from the right edge and
 * head left. Initialize builds the tile grid and its neighbor links in the shared Globals state,
 * and must do so before any Train is made, since a Train reads Globals.tiles. base.Initialize then
 * leads to LoadContent, which fills the texture dictionary that Initialize created. Each Update
 * reads input, may turn a tile and recompute every tile's connections, spawns trains on a timer
 * and steps each train, removing it when the score or death counter changes. Draw paints tiles,
 * trains, a grid overlay, the cursor and the counters.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GameName1
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>

    public class Game1 : Game
    {
        /// <summary>
        /// Values of gameState; the game starts in inTitle and switches to inGame on the first left
        /// press, with no way back.
        /// </summary>
        const int inGame = 0;
        const int inTitle = 1;

        SoundEffect death;
        SoundEffect win;
        SpriteFont font;
        int gameState;
        System.Random rand;
        /// <summary>
        /// Updates left until the next train spawns; counts down once per in-game Update and is
        /// reset from trainGenerationStart.
        /// </summary>
        int trainGeneration;
        /// <summary>
        /// Spawn interval in updates: starts at 600, ten seconds at XNA's default 60 updates per
        /// second, and shrinks in addNewTrain.
        /// </summary>
        int trainGenerationStart;

        GraphicsDeviceManager graphics;

        MouseState mouse;

        Texture2D cursorTex;

        List<Train> trains;

        /// <summary>
        /// Click state per button: Down marks a press already seen, and Up stays true until a press
        /// has turned a tile, so one press turns at most one tile until the button is released.
        /// </summary>
        bool leftMouseDown;
        bool rightMouseDown;
        bool leftMouseUp;
        bool rightMouseUp;

        Texture2D titleTex;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            rand = new System.Random();
        }

        protected override void Initialize()
        {
            gameState = inTitle;
            trainGenerationStart = 10*60;
            trainGeneration = trainGenerationStart;
            graphics.IsFullScreen = true;
            leftMouseDown = false;
            rightMouseDown = false;
            leftMouseUp = true;
            rightMouseUp = true;
            // Created here because LoadContent, reached through base.Initialize below, adds to
            // this dictionary.
            Globals.textures = new Dictionary<string, Texture2D>();
            mouse = Mouse.GetState();
            Globals.tiles = new Tile[Globals.width, Globals.height];

            for (int i = 0; i < Globals.width; i++)
            {
                for (int j = 0; j < Globals.height; j++)
                {
                    Globals.tiles[i, j] = new Tile();
                }
            }
            // Links each tile to its in-grid neighbors; sides that face off the grid keep the null
            // set by the Tile constructor, which the connection checks skip.
            for (int i = 0; i < Globals.width; i++)
            {
                for (int j = 0; j < Globals.height; j++)
                {
                    if (i == 0)
                    {
                        Globals.tiles[i, j].setNeighbor(Tile.right, Globals.tiles[i + 1, j]);
                    }
                    else if (i == Globals.width - 1)
                    {
                        Globals.tiles[i, j].setNeighbor(Tile.left, Globals.tiles[i - 1, j]);
                    }
                    else
                    {
                        Globals.tiles[i, j].setNeighbor(Tile.left, Globals.tiles[i - 1, j]);
                        Globals.tiles[i, j].setNeighbor(Tile.right, Globals.tiles[i + 1, j]);
                    }
                    if (j == 0)
                    {
                        Globals.tiles[i, j].setNeighbor(Tile.down, Globals.tiles[i, j + 1]);
                    }
                    else if (j == Globals.height - 1)
                    {
                        Globals.tiles[i, j].setNeighbor(Tile.up, Globals.tiles[i, j - 1]);
                    }
                    else
                    {
                        Globals.tiles[i, j].setNeighbor(Tile.up, Globals.tiles[i, j - 1]);
                        Globals.tiles[i, j].setNeighbor(Tile.down, Globals.tiles[i, j + 1]);
                    }
                }
            }
            // Connections depend on neighbor images, so they are computed only after every link
            // exists.
            for (int i = 0; i < Globals.width; i++)
            {
                for (int j = 0; j < Globals.height; j++)
                {
                    Globals.tiles[i, j].updateConnections();
                }
            }

            trains = new List<Train>();
            // A first train in row 0 with color index 0; it must come after the grid is built,
            // because the Train constructor picks its tiles from Globals.tiles.
            trains.Add(new Train(0, 0));

            setTestTracks();

            base.Initialize();
        }

        private void drawTiles()
        {
            for (int i = 0; i < Globals.width; i++)
            {
                for (int j = 0; j < Globals.height; j++)
                {
                    // Column 0 is tinted with the color that scores in that row, matching the row
                    // % colors.Length test in Train.checkTarget; for example, row 4 gives 4 % 3 =
                    // 1, Cyan. The last column, where trains enter, is gray and the rest are
                    // brown.
                    if (i == 0)
                    {
                        Globals.tiles[i, j].draw(i, j, Train.colors[j % Train.colors.Length]);
                    }
                    else if (i == Globals.width - 1)
                    {
                        Globals.tiles[i, j].draw(i, j, Color.Gray);
                    }
                    else
                    {
                        Globals.tiles[i, j].draw(i, j, Color.SaddleBrown);
                    }
                }
            }
            // Trains are drawn after the tiles so they appear over them.
            for(int i = 0; i < trains.Count; i++)
            {
                trains[i].draw();
            }
        }

        protected override void LoadContent()
        {
            font = Content.Load<SpriteFont>("SpriteFont1");
            titleTex = Content.Load<Texture2D>("title");
            Globals.spriteBatch = new SpriteBatch(GraphicsDevice);
            cursorTex = Content.Load<Texture2D>("m");
            Globals.textures.Add("blank", Content.Load<Texture2D>("tile"));
            Globals.textures.Add("horizontal", Content.Load<Texture2D>("horizontal"));
            Globals.textures.Add("vertical", Content.Load<Texture2D>("vertical"));
            Globals.textures.Add("90deg", Content.Load<Texture2D>("90deg"));
            Globals.textures.Add("180deg", Content.Load<Texture2D>("180deg"));
            Globals.textures.Add("270deg", Content.Load<Texture2D>("270deg"));
            Globals.textures.Add("360deg", Content.Load<Texture2D>("360deg"));
            Globals.textures.Add("train", Content.Load<Texture2D>("train"));
            death = Content.Load<SoundEffect>("boom");
            win = Content.Load<SoundEffect>("yay");
        }

        private void addNewTrain()
        {
            // Shortens the spawn interval by 30 updates per spawn while it is above 300: 600, 570
            // and so on down to 300 after ten spawns, after which it stays at 300.
            if (trainGenerationStart > 5*60)
            {
                trainGenerationStart -= 1*60/2;
            }
            trainGeneration = trainGenerationStart;
            
            // Random.Next excludes its upper bound, so the row is 0 to height-1 and the color
            // index is 0 to colors.Length-1.
            trains.Add(new Train(rand.Next(0, Globals.height), rand.Next(0, Train.colors.Length)));
        }

        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Recomputes every tile, since turning one tile also changes what its neighbors connect
        /// to.
        /// </summary>
        private void updateConnections()
        {
            for (int i = 0; i < Globals.width; i++)
            {
                for (int j = 0; j < Globals.height; j++)
                {
                    Globals.tiles[i, j].updateConnections();
                }
            }
        }

        private void setTestTracks()
        {
            updateConnections();
        }

        protected override void Update(GameTime gameTime)
        {
            if (gameState == inGame)
            {
                // Decremented before the trains move; the spawn test further down fires when it
                // reaches exactly 0, and addNewTrain resets it.
                trainGeneration--;
                mouse = Mouse.GetState();
                if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Escape))
                    Exit();

                // Rounded down, so a cursor left of or above the grid gives a negative column or
                // row, and the range check below ignores the click.
                int column = (int)Math.Floor((mouse.X - Globals.leftBuffer) / 64.0);
                int row = (int)Math.Floor((mouse.Y - Globals.topBuffer) / 64.0);
                

                bool noTrain = true;
                // The first update that sees the press only records it. From the next update on,
                // the else branch tries the turn, even if the button was released in between, and
                // keeps trying each update while the press is held until a turn sets leftMouseUp
                // false.
                if (mouse.LeftButton == ButtonState.Pressed && leftMouseDown == false)
                {
                    leftMouseDown = true;
                }
                else if (leftMouseDown == true && leftMouseUp == true)
                {
                    for (int i = 0; i < trains.Count; i++)
                    {
                        // Integer division maps a train's pixel position to the cell it is in, so
                        // a tile under a train cannot be turned.
                        if ((trains[i].x - Globals.leftBuffer) / 64 == column && (trains[i].y - Globals.topBuffer) / 64 == row)
                        {
                            noTrain = false;
                            break;
                        }
                    }
                    // Column 0 and the last column are excluded, so only the inner columns can be
                    // changed; left clicks step the piece backward through Globals.images.
                    if (noTrain && (column > 0 && column < Globals.width - 1 && row >= 0 && row < Globals.height))
                    {
                        Globals.tiles[column, row].getClicked(Tile.up);
                        leftMouseUp = false;
                        updateConnections();
                    }
                    // Reset so the right-button check below starts without the left check's
                    // result.
                    noTrain = true;
                }

                // Release re-arms the button for the next press.
                if (mouse.LeftButton == ButtonState.Released)
                {
                    leftMouseDown = false;
                    leftMouseUp = true;
                }

                if (mouse.RightButton == ButtonState.Pressed && rightMouseDown == false)
                {
                    rightMouseDown = true;
                }
                else if (rightMouseDown == true && rightMouseUp == true)
                {
                    for (int i = 0; i < trains.Count; i++)
                    {
                        if ((trains[i].x - Globals.leftBuffer) / 64 == column && (trains[i].y - Globals.topBuffer) / 64 == row)
                        {
                            noTrain = false;
                            break;
                        }
                    }
                    if (noTrain && (column > 0 && column < Globals.width - 1 && row >= 0 && row < Globals.height))
                    {
                        // Tile.left is a value other than 0, so getClicked steps the piece
                        // forward.
                        Globals.tiles[column, row].getClicked(Tile.left);
                        rightMouseUp = false;
                        updateConnections();
                    }
                }
                if (mouse.RightButton == ButtonState.Released)
                {
                    rightMouseDown = false;
                    rightMouseUp = true;
                }
                if (trainGeneration == 0)
                {
                    addNewTrain();
                }
                // A train that crashes or arrives changes deaths or score during its own update;
                // comparing before and after finds it, and i-- keeps the next train from being
                // skipped after RemoveAt.
                for (int i = 0; i < trains.Count; i++)
                {
                    int oldDeaths = Globals.deaths;
                    int oldScore = Globals.score;
                    trains[i].update();
                    if (Globals.deaths != oldDeaths)
                    {
                        trains.RemoveAt(i);
                        i--;
                        death.Play();
                    }
                    else if(Globals.score > oldScore)
                    {
                        trains.RemoveAt(i);
                        i--;
                        win.Play();
                    }
                }
            }
            else if (gameState == inTitle)
            {
                // The press that leaves the title counts as already handled, so the left-button
                // logic waits for its release and turns no piece with it.
                if (Mouse.GetState().LeftButton == ButtonState.Pressed)
                {
                    gameState = inGame;
                    leftMouseUp = false;
                }
            }
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.DarkOliveGreen);
            Globals.spriteBatch.Begin();
            if (gameState == inGame)
            {
                drawTiles();

                // The blank texture is drawn over every cell after the tiles and trains, so it
                // lies on top of them.
                for (int i = 0; i < Globals.width; i++)
                {
                    for (int j = 0; j < Globals.height; j++)
                    {
                        Globals.spriteBatch.Draw(Globals.textures["blank"], new Rectangle(Globals.leftBuffer + i * 64, Globals.topBuffer + j * 64, 64, 64), Color.White);
                    }
                }
                // Offset by half its 16-pixel size to center the cursor on the mouse point.
                Globals.spriteBatch.Draw(cursorTex, new Rectangle(Mouse.GetState().X - 8, Mouse.GetState().Y - 8, 16, 16), Color.Magenta);
                Globals.spriteBatch.DrawString(font, "Score", new Vector2(5, 10), Color.Red);
                Globals.spriteBatch.DrawString(font, "" + Globals.score, new Vector2(5, 25), Color.Red);
                Globals.spriteBatch.DrawString(font, "Deaths", new Vector2(5, 45), Color.Red);
                Globals.spriteBatch.DrawString(font, "" + Globals.deaths, new Vector2(5, 60), Color.Red);
            }
            else if (gameState == inTitle)
            {
                Globals.spriteBatch.Draw(titleTex, Vector2.Zero, Color.White);
            }
            Globals.spriteBatch.End();
            base.Draw(gameTime);

        }
    }
}
