/*
 * Sets up a 1280×720 window, loads the sprite sheet and two fonts, then builds the game's parts
 * and hands them to one another. Restart rebuilds every part and NewPlace lays a fresh map and
 * arrow names. Update polls input first, steps the parts in a fixed order, then checks whether the
 * player stands at a side's middle to travel. Draw paints the map, player and bubbles first and
 * the bars, fanfares, log and pause menu after, so later parts overlay earlier ones.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
    /// <summary>
    /// The game: loads the sheet and fonts, joins every part and runs them each frame.
    /// </summary>
    public class Window : Game
    {
        /* How near the screen's side the player must walk to take an arrow. */
        const int TRAVEL_MARGIN = 64;

        private GraphicsDeviceManager graphics;
        private SpriteBatch spriteBatch;
        private Texture2D texture;
        private SpriteFont font, fontRoboto;

        private NameGenerator nameGenerator;
        private DateBar dateBar;
        private QuestLog questLog;
        private FanfareManager fanfareManager;
        private XPBar xpBar;
        private WordBubbleManager wordBubbleManager;
        private Player player;
        private QuestBar questBar;
        private PlaceArrowManager placeArrowManager;
        private PauseMenu pauseMenu;
        private Location[] locations;

        public GraphicsDeviceManager getGraphicsDeviceManager { get { return graphics; } }

        public Window()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            Content.RootDirectory = "content";
            IsMouseVisible = true;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            texture = Content.Load<Texture2D>("sheet");
            font = Content.Load<SpriteFont>("font");
            fontRoboto = Content.Load<SpriteFont>("fontRoboto");
            // Screen size must be set before Restart, since Player's constructor centres the
            // player on it.
            Helpers.GETSCREENSIZE = new Vector2(graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight);

            Restart();
        }

        public void Restart()
        {
            // Parts are built in dependency order: each is created after every part passed to it,
            // for example questLog after dateBar and questBar after player and fanfareManager.
            nameGenerator = new NameGenerator();
            dateBar = new DateBar();
            questLog = new QuestLog(dateBar);
            fanfareManager = new FanfareManager();
            xpBar = new XPBar(this);
            wordBubbleManager = new WordBubbleManager(font, this, xpBar, nameGenerator, questLog);
            player = new Player();
            questBar = new QuestBar(nameGenerator, font, fanfareManager, wordBubbleManager, player);
            placeArrowManager = new PlaceArrowManager();
            pauseMenu = new PauseMenu();
            NewPlace();
        }

        public void Quit()
        {
            Exit();
        }

        private void NewPlace()
        {
            locations = Populator.GetLocations(this);
            wordBubbleManager.Clear();
            // Each arrow gets its own generated place name, taking the first element of each
            // result.
            placeArrowManager.Reset(new string[] { nameGenerator.GetName(NameType.place)[0], nameGenerator.GetName(NameType.place)[0] });
        }

        protected override void Update(GameTime gameTime)
        {
            // Input is polled before any part updates, so every part sees the same press for this
            // frame.
            InputManager.Update();

            pauseMenu.Update(gameTime, this, questLog);
            dateBar.Update(gameTime, fanfareManager);
            player.Update(gameTime);
            for (int i = 0; i < locations.Length; i++)
                locations[i].Update(gameTime, player, wordBubbleManager, questBar);
            wordBubbleManager.Update(gameTime);
            xpBar.Update(gameTime, fanfareManager, wordBubbleManager, player);
            questBar.Update(gameTime, fanfareManager);
            fanfareManager.Update(gameTime);
            placeArrowManager.Update(gameTime);
            questLog.Update(gameTime);

            // Reaching an arrow (its hover area: the side's middle 512 px) goes to its place, and
            // the player comes in just inside the opposite side.
            Vector2 position = player.GetPosition;
            // With the 1280×720 screen, travel happens when X < 64 or X > 1216 while Y lies
            // strictly between 104 and 616.
            bool left = position.X < TRAVEL_MARGIN, right = position.X > Helpers.GETSCREENSIZE.X - TRAVEL_MARGIN;
            if ((left || right) && Math.Abs(position.Y - Helpers.GETSCREENSIZE.Y / 2) < 256)
            {
                NewPlace();
                // Landing exactly on 64 or 1216 is not past the margin, so the next frame does not
                // travel again; SetPosition also clears the target, so the player stops instead of
                // walking back.
                player.SetPosition(new Vector2(left ? Helpers.GETSCREENSIZE.X - TRAVEL_MARGIN : TRAVEL_MARGIN, position.Y));
            }

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Helpers.COLOR_BACKGROUND);
            // One Begin/End pair wraps every part's drawing, so the call order alone decides what
            // lies on top.
            spriteBatch.Begin();

            for (int i = 0; i < locations.Length; i++)
                locations[i].Draw(gameTime, texture, spriteBatch);
            player.Draw(gameTime, texture, spriteBatch);
            wordBubbleManager.DrawTail(gameTime, spriteBatch, texture);
            wordBubbleManager.Draw(gameTime, spriteBatch, texture);
            questBar.Draw(gameTime, texture, spriteBatch, font);
            xpBar.Draw(gameTime, texture, spriteBatch, font, fontRoboto);
            dateBar.Draw(gameTime, spriteBatch, font);
            placeArrowManager.Draw(gameTime, spriteBatch, font, texture);
            fanfareManager.Draw(gameTime, spriteBatch, font, texture);
            questLog.Draw(spriteBatch, texture, font);
            pauseMenu.Draw(gameTime, spriteBatch, font, texture);

            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
