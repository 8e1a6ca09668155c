using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
    /// <summary>
    /// Two words side by side on a rounded box, moving out from where the thing was found to the
    /// spot the WordBubbleManager gave it. colors holds the fill, the first word's and the second
    /// word's colour.
    /// </summary>
    class WordBubble
    {
        /* In Milliseconds */
        const int MOVETIME = 300;
        /* Room kept free around the box */
        const int PADDING = 8;

        private string word1, word2;
        private Vector2 spawnPosition, position, endPosition;
        private Color[] colors;
        private Vector2 textSize;
        private int timer;

        public string GetText { get { return string.Format("{0} {1}", word1, word2); } }
        /// <summary>
        /// The box is half the text height, with an end cap of that height on each side, and
        /// PADDING around it.
        /// </summary>
        public Vector2 GetRectSize { get { return new Vector2(textSize.X + textSize.Y + PADDING * 2, textSize.Y / 2 + PADDING * 2); } }
        public Vector2 GetEndPosition { get { return endPosition; } }

        public WordBubble(string _word1, string _word2, Vector2 _spawnPosition, SpriteFont font, Color[] _colors)
        {
            this.word1 = _word1;
            this.word2 = _word2;
            this.spawnPosition = _spawnPosition;
            this.position = _spawnPosition;
            this.colors = _colors;
            this.textSize = font.MeasureString(GetText);
        }

        public void SetEndPosition(Vector2 _endPosition)
        {
            this.endPosition = _endPosition;
        }

        public void Update(GameTime gameTime)
        {
            this.timer = Math.Min(this.timer + gameTime.ElapsedGameTime.Milliseconds, MOVETIME);
            this.position = Vector2.SmoothStep(this.spawnPosition, this.endPosition, (float)this.timer / MOVETIME);
        }

        public void DrawTail(SpriteBatch spriteBatch, Texture2D texture)
        {
            float length = Vector2.Distance(this.spawnPosition, this.position);
            spriteBatch.Draw(texture, this.spawnPosition, Helpers.COORD_WHITEBOX, this.colors[0],
                Helpers.GetVectorAngle(this.spawnPosition, this.position),
                new Vector2(0, Helpers.COORD_WHITEBOX.Height / 2f),
                new Vector2(length / Helpers.COORD_WHITEBOX.Width, 2f / Helpers.COORD_WHITEBOX.Height), SpriteEffects.None, 0);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, Texture2D texture, SpriteFont font)
        {
            int height = (int)(this.textSize.Y / 2);
            Rectangle rect = new Rectangle((int)(this.position.X - this.textSize.X / 2), (int)(this.position.Y - height / 2), (int)this.textSize.X, height);

            spriteBatch.Draw(texture, rect, Helpers.COORD_WHITEBOX, this.colors[0]);
            spriteBatch.Draw(texture, new Rectangle(rect.X - height, rect.Y, height, height),
                new Rectangle(96, 0, 32, 32), this.colors[0], 0f, new Vector2(0, 0), SpriteEffects.None, 0f);
            spriteBatch.Draw(texture, new Rectangle(rect.X + rect.Width, rect.Y, height, height),
                new Rectangle(96, 0, 32, 32), this.colors[0], 0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0f);

            spriteBatch.DrawString(font, this.word1, new Vector2(rect.X, rect.Y - 10), this.colors[1]);
            spriteBatch.DrawString(font, this.word2, new Vector2(rect.X + font.MeasureString(this.word1 + " ").X, rect.Y - 10), this.colors[2]);
        }
    }
}
