using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
    /// <summary>
    /// Shows big announcements one at a time across the middle of the screen. Each fades in, holds
    /// and fades out, then the next one queued shows.
    /// </summary>
    public class FanfareManager
    {
        /* In Milliseconds */
        const int FADETIME = 400, HOLDTIME = 2500;
        const float TEXTSCALE = 1.5f;

        private Queue<Fanfare> fanfares;
        private int timer;

        public FanfareManager()
        {
            this.fanfares = new Queue<Fanfare>();
        }

        /// <summary>
        /// strength, from 0 to 1, is the opacity of the band behind the lines: the more the event
        /// matters, the stronger it shows.
        /// </summary>
        public void AddFanfare(string[] lines, float strength, Color color)
        {
            this.fanfares.Enqueue(new Fanfare { lines = lines, strength = strength, color = color });
        }

        public void Update(GameTime gameTime)
        {
            if (this.fanfares.Count == 0) return;

            this.timer += gameTime.ElapsedGameTime.Milliseconds;
            if (this.timer >= FADETIME * 2 + HOLDTIME)
            {
                this.timer = 0;
                this.fanfares.Dequeue();
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font, Texture2D texture)
        {
            if (this.fanfares.Count == 0) return;

            Fanfare fanfare = this.fanfares.Peek();
            // Rises over the first FADETIME, holds at 1, and falls over the last FADETIME.
            float alpha = MathHelper.Clamp(Math.Min(this.timer, FADETIME * 2 + HOLDTIME - this.timer) / (float)FADETIME, 0f, 1f);

            float lineHeight = font.LineSpacing * TEXTSCALE;
            float top = Helpers.GETSCREENSIZE.Y / 2f - lineHeight * fanfare.lines.Length / 2f;
            spriteBatch.Draw(texture, new Rectangle(0, (int)top, (int)Helpers.GETSCREENSIZE.X, (int)(lineHeight * fanfare.lines.Length)),
                Helpers.COORD_WHITEBOX, Helpers.COLOR_DARKBROWN * (fanfare.strength * alpha));

            for (int i = 0; i < fanfare.lines.Length; i++)
            {
                Vector2 size = font.MeasureString(fanfare.lines[i]);
                spriteBatch.DrawString(font, fanfare.lines[i], new Vector2(Helpers.GETSCREENSIZE.X / 2f, top + lineHeight * (i + 0.5f)),
                    fanfare.color * alpha, 0f, size / 2f, TEXTSCALE, SpriteEffects.None, 0f);
            }
        }
    }

    struct Fanfare
    {
        public string[] lines;
        public float strength;
        public Color color;
    }
}
