/*
 * Draws two arrows at the left and right screen edges that grow in after a reset and, once
 * hovered, reveal the name of the place each leads to. The manager forwards Update, Reset and Draw
 * to both arrows. Reset hands each arrow its name from the array by the arrow's index, so that
 * array needs at least two entries. Each arrow keeps its own grow timer and label-fade timer.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace acre6
{
    public class PlaceArrowManager
    {
        private PlaceArrow[] arrows;

        public PlaceArrowManager()
        {
            // Index 0 is the left arrow and index 1 the right; the index also selects the name
            // taken from the array given to Reset.
            this.arrows = new PlaceArrow[2] { new PlaceArrow(0), new PlaceArrow(1) };
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < this.arrows.Length; i++)
                this.arrows[i].Update(gameTime);
        }

        public void Reset(string[] names)
        {
            for (int i = 0; i < this.arrows.Length; i++)
                this.arrows[i].Reset(names);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font, Texture2D texture)
        {
            for (int i = 0; i < this.arrows.Length; i++)
                this.arrows[i].Draw(gameTime, spriteBatch, font, texture);
        }
    }

    class PlaceArrow
    {
        /* In Milliseconds */
        const int GROWTIME = 500, FADETIME = 200;

        private int index, timer;
        private float arrowSize;
        private string name;

        private Vector2 arrowPos;

        private float fontSize;
        private int fontTimer;

        public PlaceArrow(int _idx)
        {
            this.index = _idx;
            // The left arrow sits 32 pixels in from the left edge and the right one 32 in from the
            // right edge, both vertically centered.
            this.arrowPos = new Vector2(this.index <= 0 ? 32 : Helpers.GETSCREENSIZE.X - 32, Helpers.GETSCREENSIZE.Y / 2);
        }

        public void Reset(string[] names)
        {
            // Zeroing both timers restarts the grow animation and hides the label.
            this.timer = 0;
            this.fontTimer = 0;
            this.name = names[this.index];
        }

        public void Update(GameTime gameTime)
        {
            // Timer is capped at GROWTIME, so arrowSize climbs linearly from 0 to 1 over 500 ms;
            // for example, 250 ms in gives scale 0.5.
            this.timer = Math.Min(this.timer + gameTime.ElapsedGameTime.Milliseconds, GROWTIME);

            float ratio = (float)this.timer / GROWTIME;
            this.arrowSize = ratio;

            //Mouse things
            Rectangle mouseBounds = new Rectangle((int)this.arrowPos.X - 32, (int)this.arrowPos.Y - (256), 32 * 2, 32 * 16);
            // The hover band is 64 by 512 pixels centered on the arrow, and hovering only counts
            // once the arrow is at least half grown.
            if (mouseBounds.Contains((int)InputManager.getMousePosition.X, (int)InputManager.getMousePosition.Y) && ratio >= 0.5f)
                this.fontTimer = Math.Min(this.fontTimer + gameTime.ElapsedGameTime.Milliseconds, FADETIME);
            else this.fontTimer = Math.Max(this.fontTimer - gameTime.ElapsedGameTime.Milliseconds, 0);

            float fontRatio = (float)this.fontTimer / FADETIME;
            // Label scale follows the fade timer; for example, 100 ms of hover gives 0.4 of the
            // 0.8 maximum, and leaving counts it back down.
            this.fontSize = MathHelper.Lerp(0, 0.8f, fontRatio);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font, Texture2D texture)
        {
            // Uses the cell at column 6, row 3, with its center as origin so the grow scale
            // expands from the middle; the right arrow is mirrored.
            spriteBatch.Draw(texture, this.arrowPos, new Rectangle(6 * 32, 3 * 32, 32, 32), Helpers.COLOR_DARKBROWN * 0.5f, 0, new Vector2(16, 16), this.arrowSize, (this.index <= 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally), 0);

            // Name of place!
            if (this.fontSize > 0f)
            {
                // Both strings are turned a quarter turn, counterclockwise on the left arrow and
                // clockwise on the right, and stacked away from the arrow, with the name placed
                // beyond the word "to".
                spriteBatch.DrawString(font, "to", this.arrowPos + new Vector2(0, this.index <= 0? -20 : 20), Helpers.COLOR_DARKBROWN * 0.8f, (this.index <= 0 ? -1.57f : 1.57f), new Vector2(0,22), this.fontSize, SpriteEffects.None, 0);
                spriteBatch.DrawString(font, this.name, this.arrowPos + new Vector2(0, this.index <= 0 ? -40 : 40), Helpers.COLOR_DARKBROWN, (this.index <= 0 ? -1.57f : 1.57f), new Vector2(0, 22), this.fontSize, SpriteEffects.None, 0);
            }
        }
    }
}
