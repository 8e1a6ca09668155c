/*
 * Map tile that randomly decides at construction whether it holds a goodie and a quest pip, then
 * hands each out once when the player's position falls inside its tile rectangle. SetPosition
 * should run before Update or Draw, since both read positionRect, which is empty until then.
 * SetType picks the sprite cell, tint and flip. While the player stands on the tile, Update
 * wobbles it, and Draw renders it rotated about its center.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace acre6
{
    /* places on the map */
    public class Location
    {
        /* Probability of an item per square */
        const int ITEM_PROBABILITY = 20;
        /* Probability of a QuestPip per square */
        const int QUEST_PROBABILITY = 40;

        /* Variables */
        private Vector2 position;
        private Rectangle textureRect;
        /// <summary>
        /// Set to a horizontal flip by GetTextureRect on a coin toss; otherwise left at its
        /// default.
        /// </summary>
        private SpriteEffects spriteEffect;
        /// <summary>
        /// Screen-space tile bounds, used both for the player hit test in Update and as the draw
        /// target.
        /// </summary>
        private Rectangle positionRect;
        /// <summary>
        /// Tint chosen by GetTextureRect along with the sprite cell.
        /// </summary>
        private Color color;

        private LocationType locationType;

        /// <summary>
        /// Milliseconds the player has spent on this tile; it keeps its value when the player
        /// leaves, so the wobble resumes where it stopped.
        /// </summary>
        private int wiggleTimer;
        private float rotation;

        /// <summary>
        /// Each flag is cleared the first time it pays out, so a tile gives its goodie and its
        /// quest pip at most once.
        /// </summary>
        private bool HasGoodie;
        private bool HasQuestPip;

        /* Getters */
        public Vector2 GetPosition { get { return position; } }

        /* Constructor */
        public Location()
        {
            positionRect = new Rectangle();
            
            // Next(100) yields 0 to 99, so values below 20 give a 20 percent goodie chance; the
            // quest roll below works the same way at 40 percent, independently.
            if (Helpers.random.Next(100) < ITEM_PROBABILITY)
                this.HasGoodie = true;
            if (Helpers.random.Next(100) < QUEST_PROBABILITY)
                this.HasQuestPip = true;
        }

        public void SetPosition(Vector2 _position)
        {
            this.position = _position;
            // Coordinates are truncated to whole pixels; the rectangle is one tile square with its
            // top-left corner at the position.
            this.positionRect.X = (int) _position.X;
            this.positionRect.Y = (int) _position.Y;
            this.positionRect.Width = Helpers.CONSTANTS_TILESIZE;
            this.positionRect.Height = Helpers.CONSTANTS_TILESIZE;
        }

        public void SetType(LocationType type)
        {
            this.locationType = type;
            // Changing the type rerolls the sprite cell, the tint and the flip.
            this.textureRect = GetTextureRect(type);
        }

        public void Update(GameTime gameTime, Player player, WordBubbleManager wordbubbleManager, QuestBar questBar)
        {
            // Player position is truncated to ints before the containment test, so the hit test
            // works on whole pixels.
            if (this.positionRect.Contains((int)player.GetPosition.X, (int)player.GetPosition.Y))
            {
                if (this.HasGoodie)
                {
                    this.HasGoodie = false;

                    wordbubbleManager.AddBubble(player.GetPosition);
                }
                if (this.HasQuestPip)
                {
                    this.HasQuestPip = false;

                    questBar.AddQuestPip();
                }

                this.wiggleTimer += gameTime.ElapsedGameTime.Milliseconds;
                // The wobble only advances while the player is inside; stepping off snaps the
                // rotation back to zero.
                this.rotation = Helpers.Pulse(this.wiggleTimer, 0.3f, 0.02f);
            }

            else this.rotation = 0;
        }

        public void Draw(GameTime gameTime, Texture2D texture, SpriteBatch spriteBatch)
        {
            Rectangle displayRect = this.positionRect;

            // Moving the target by half a tile while using a half-tile origin keeps the sprite in
            // place but makes the rotation pivot on the tile's center.
            displayRect.X += Helpers.CONSTANTS_TILESIZE / 2;
            displayRect.Y += Helpers.CONSTANTS_TILESIZE / 2;

            spriteBatch.Draw(texture, displayRect, this.textureRect, this.color, this.rotation, new Vector2(Helpers.CONSTANTS_TILESIZE / 2, Helpers.CONSTANTS_TILESIZE / 2), this.spriteEffect, 0);
        }

        private Rectangle GetTextureRect(LocationType type)
        {

            Rectangle[] rects;
            // Default tint; ruins and grass replace it below.
            this.color = Helpers.COLOR_DARKBROWN;

            switch (type)
            {
                case LocationType.tree:
                    // Each type maps to one row of 32-pixel cells in the sheet, with six variants
                    // per row; tree uses row 1.
                    rects = new Rectangle[6] { 
                        new Rectangle(0 * 32, 1 * 32, 32, 32),
                        new Rectangle(1 * 32, 1 * 32, 32, 32),
                        new Rectangle(2 * 32, 1 * 32, 32, 32),
                        new Rectangle(3 * 32, 1 * 32, 32, 32),
                        new Rectangle(4 * 32, 1 * 32, 32, 32),
                        new Rectangle(5 * 32, 1 * 32, 32, 32)
                        };
                    break;
                case LocationType.ruins:
                    rects = new Rectangle[6]{
                        new Rectangle(0 * 32, 2 * 32, 32, 32),
                        new Rectangle(1 * 32, 2 * 32, 32, 32),
                        new Rectangle(2 * 32, 2 * 32, 32, 32),
                        new Rectangle(3 * 32, 2 * 32, 32, 32),
                        new Rectangle(4 * 32, 2 * 32, 32, 32),
                        new Rectangle(5 * 32, 2 * 32, 32, 32)
                        };
                    // Ruins use a tint halfway between dark brown and black.
                    this.color = Color.Lerp(Helpers.COLOR_DARKBROWN, Color.Black, 0.5f);
                    break;
                case LocationType.mountains:
                    rects = new Rectangle[6]{
                        new Rectangle(0 * 32, 3 * 32, 32, 32),
                        new Rectangle(1 * 32, 3 * 32, 32, 32),
                        new Rectangle(2 * 32, 3 * 32, 32, 32),
                        new Rectangle(3 * 32, 3 * 32, 32, 32),
                        new Rectangle(4 * 32, 3 * 32, 32, 32),
                        new Rectangle(5 * 32, 3 * 32, 32, 32)
                        };
                    break;
                case LocationType.cliffs:
                    rects = new Rectangle[6]{
                        new Rectangle(0 * 32, 4 * 32, 32, 32),
                        new Rectangle(1 * 32, 4 * 32, 32, 32),
                        new Rectangle(2 * 32, 4 * 32, 32, 32),
                        new Rectangle(3 * 32, 4 * 32, 32, 32),
                        new Rectangle(4 * 32, 4 * 32, 32, 32),
                        new Rectangle(5 * 32, 4 * 32, 32, 32)
                        };
                    break;
                case LocationType.grass:
                    rects = new Rectangle[6]{
                        new Rectangle(0 * 32, 5 * 32, 32, 32),
                        new Rectangle(1 * 32, 5 * 32, 32, 32),
                        new Rectangle(2 * 32, 5 * 32, 32, 32),
                        new Rectangle(3 * 32, 5 * 32, 32, 32),
                        new Rectangle(4 * 32, 5 * 32, 32, 32),
                        new Rectangle(5 * 32, 5 * 32, 32, 32)
                        };
                    // Multiplying a Color scales all four channels, so grass is dark brown at half
                    // strength, alpha included.
                    this.color = Helpers.COLOR_DARKBROWN * .5f;
                    break;
                default:
                    // Types outside the switch get a fixed cell, column 2 of row 0, with no random
                    // variant and no flip.
                    return new Rectangle(2 * 32, 0, 32, 32);
            }

            // Picks one of the six variants at random; for example, index 3 on the tree row gives
            // the cell at x 96, y 32.
            int index = Helpers.random.Next(rects.Length);
            int flipRand = Helpers.random.Next(2);

            // Next(2) is 0 or 1, so about half the tiles are mirrored.
            if (flipRand > 0) this.spriteEffect = SpriteEffects.FlipHorizontally;
            return rects[index];
        }
    }
}
