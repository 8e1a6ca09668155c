/*
 * Shows experience as a bar along the bottom of the window. The bar animates toward new totals,
 * holds when full, then levels up with a tripled target, and it also spawns floating "+Nxp"
 * labels. AddAmount changes the real total and starts an animation from it. Update advances that
 * animation, detects a level-up, raises a fanfare and a bubble, and after the pause moves the
 * bar's range. Draw renders from the animated displayAmount rather than the real total, so the
 * fill lags gains by up to LERPTIME. XPdigit is the floating label, which grows in, drifts up and
 * shrinks out before the bar drops it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
    public class XPBar
    {
        /// <summary>
        /// Pixel size of the bar frame; BARSIZE is the height of the coloured fill strip inside it.
        /// </summary>
        const int BARWIDTH = 1024;
        const int BARHEIGHT = 20;
        const int BARSIZE = 10;
        /// <summary>
        /// Milliseconds for the fill to animate to a new total; LEVELUP_PAUSE is how long a full
        /// bar is held before levelling up.
        /// </summary>
        const int LERPTIME = 300;
        const int LEVELUP_PAUSE = 500;
        const int INITIAL_MAX_XP = 50;

        private enum XPState { normal, levelUpPause }

        /// <summary>
        /// Centred horizontally with its bottom edge 12 pixels above the viewport bottom. It is
        /// fixed at construction, so a later resize does not move it.
        /// </summary>
        Rectangle mainRect;

        int currentLevel;
        /// <summary>
        /// XP range of the current level: the fill shows where displayAmount lies between minAmount
        /// and maxAmount.
        /// </summary>
        int maxAmount;
        int minAmount;
        int currentAmount;

        int lerpTimer;

        /// <summary>
        /// The animation runs from displayAmountStart to displayAmountEnd over LERPTIME, and
        /// displayAmount is the value currently drawn.
        /// </summary>
        int displayAmountStart;
        int displayAmountEnd;
        int displayAmount;

        XPState xpState;
        int stateTimer;

        List<XPdigit> xpDigits;

        public XPBar( Window window)
        {
            currentLevel = 0;
            maxAmount = INITIAL_MAX_XP;

            mainRect = new Rectangle(window.GraphicsDevice.Viewport.Width / 2 - BARWIDTH / 2, window.GraphicsDevice.Viewport.Height-BARHEIGHT-12, BARWIDTH, BARHEIGHT);

            xpDigits = new List<XPdigit>();

        }

        /// <summary>
        /// In the normal state the animation restarts from the real total, so an unfinished
        /// animation jumps to its end value before the new gain animates. During the level-up pause
        /// only the real total grows, and the post-pause target is derived from it.
        /// </summary>
        public void AddAmount( int _amount)
        {
            if (xpState == XPState.normal)
            {
                displayAmount = currentAmount;
                displayAmountStart = currentAmount;
                currentAmount += _amount;
                displayAmountEnd = currentAmount;
                lerpTimer = 0;
            }
            else
            {
                currentAmount += _amount;
            }
            // Places the label at the fill's current edge. Example: minAmount 0, maxAmount 50 and
            // displayAmount 25 give 0.5 and an offset of 512 pixels.
            float percent = (displayAmount - minAmount) / (float)(maxAmount - minAmount);
            int offset = (int)(mainRect.Width * percent);

            Vector2 digitSpawnPosition =  new Vector2(mainRect.X + offset, mainRect.Y);
            
            xpDigits.Add( new XPdigit( digitSpawnPosition+new Vector2(0, BARSIZE), String.Format("+{0}xp", _amount)));
        }

        public void Update(GameTime gameTime, FanfareManager fanfaremanager, WordBubbleManager bubbleManager, Player player)
        {
            // Walks backwards so RemoveAt does not shift labels not yet visited.
            for (int i = xpDigits.Count - 1; i >= 0; i--)
            {
                if (xpDigits[i].GetMarkedForRemoval)
                {
                    xpDigits.RemoveAt(i);
                }
                else
                {
                    xpDigits[i].Update(gameTime);
                }
            }

            if (XPState.levelUpPause == xpState)
            {
                stateTimer += gameTime.ElapsedGameTime.Milliseconds;
                if (stateTimer >= LEVELUP_PAUSE)
                {
                    //levelup 
                    minAmount = maxAmount;
                    // Carries the overflow into the new level and triples the target. Example:
                    // maxAmount 50 and currentAmount 62 give minAmount 50, remaining 12 and
                    // maxAmount 150, and the fill animates from 50 to 62. The end value equals
                    // currentAmount, so if it already reaches the new maximum, the animation
                    // triggers another level-up.
                    int remaining = currentAmount - maxAmount;
                    maxAmount = maxAmount + maxAmount*2;
                    currentLevel++;
                    lerpTimer = 0;
                    displayAmount = minAmount;
                    displayAmountStart = minAmount;
                    displayAmountEnd = minAmount + remaining;
                    xpState = XPState.normal;


                }
                // No animation or level-up check runs while the full bar is held.
                return;
            }

            if (lerpTimer < LERPTIME)
            {

                // Clamped so that lerpAmount ends at exactly 1 and this branch stops once the end
                // value is reached.
                lerpTimer = Math.Min( lerpTimer + gameTime.ElapsedGameTime.Milliseconds, LERPTIME);

                float lerpAmount = (float)lerpTimer / LERPTIME;

                displayAmount = (int)MathHelper.Lerp(displayAmountStart, displayAmountEnd, lerpAmount);

                // Reaching the maximum mid-animation starts the pause, and displayAmount is pinned
                // to maxAmount so the bar shows exactly full. The bubble goes through the
                // explicit-text overload, which adds no XP.
                if( displayAmount >= maxAmount)
                {
                    fanfaremanager.AddFanfare(new string[] {"YOU HAVE REACHED", String.Format("LEVEL {0}", currentLevel+1)}, 0.8f, Helpers.COLOR_BARCOLOR);
                    bubbleManager.AddBubble("Reached", String.Format("Level {0}", currentLevel+1), player.GetPosition, new Color[] {Color.Black*0.5f, Color.White, Helpers.COLOR_BARCOLOR} );
                    xpState = XPState.levelUpPause;
                    stateTimer = 0;
                    displayAmount = maxAmount;
                }

            }
        }

        public void Draw(GameTime gameTime, Texture2D texture, SpriteBatch spriteBatch, SpriteFont font, SpriteFont fontRoboto)
        {

            // The hover tooltip shows the real total, not the animated one. Its centre follows the
            // mouse but is clamped to stay 32 pixels from each screen edge.
            if( mainRect.Contains( (int)InputManager.getMousePosition.X, (int)InputManager.getMousePosition.Y))
            {
                string tooltipText = String.Format("Level {0}    XP: {1}    Next level: {2}", currentLevel, currentAmount, maxAmount);
                Vector2 tooltipSize = font.MeasureString(tooltipText);
                float origin = InputManager.getMousePosition.X;
                origin = MathHelper.Clamp(origin, tooltipSize.X / 2 + 32, Helpers.GETSCREENSIZE.X - tooltipSize.X / 2 - 32);
                spriteBatch.Draw(texture, new Rectangle((int)(origin - (tooltipSize.X / 2)), mainRect.Y - 24, (int)tooltipSize.X, (int)tooltipSize.Y - 32), Helpers.COORD_WHITEBOX, Color.Black);
                spriteBatch.Draw(texture, new Rectangle((int)(origin - (tooltipSize.X / 2)) - ((int)tooltipSize.Y - 32), mainRect.Y - 24, (int)tooltipSize.Y - 32, (int)tooltipSize.Y - 32), new Rectangle(32 * 3, 0, 32, 32), Color.Black);
                spriteBatch.Draw(texture, new Rectangle((int)(origin + (tooltipSize.X / 2)), mainRect.Y - 24, (int)tooltipSize.Y - 32, (int)tooltipSize.Y - 32), new Rectangle(32 * 3, 0, 32, 32), Color.Black, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);
                spriteBatch.DrawString(font, tooltipText, new Vector2(origin-( tooltipSize.X/2), mainRect.Y - 37), Helpers.COLOR_BARCOLOR);

            }

            // Frame: end caps cut from the same 32 by 32 texture cell, the right one mirrored,
            // then the body. All three use a colour halfway between dark brown and the background.
            Color frameColor = Color.Lerp(Helpers.COLOR_DARKBROWN, Helpers.COLOR_BACKGROUND, 0.5f);
            spriteBatch.Draw(texture, new Rectangle(mainRect.X - mainRect.Height, mainRect.Y,  mainRect.Height, mainRect.Height), new Rectangle(32 * 3, 0, 32, 32), frameColor);
            spriteBatch.Draw(texture, new Rectangle(mainRect.X + mainRect.Width, mainRect.Y, mainRect.Height, mainRect.Height), new Rectangle(32 * 3, 0, 32, 32), frameColor, 0.0f, new Vector2(0,0), SpriteEffects.FlipHorizontally, 0.0f);
            spriteBatch.Draw(texture, mainRect, Helpers.COORD_WHITEBOX, frameColor);
            
            Color currentColor = Color.Lerp(Helpers.COLOR_DARKBROWN, Helpers.COLOR_BACKGROUND, 0.10f);
            int vertOffset = 5;
            // Empty track, 5 pixels below the frame top, over which the fill is drawn.
            spriteBatch.Draw(texture, new Rectangle(mainRect.X, mainRect.Y+vertOffset, mainRect.Width, BARSIZE), Helpers.COORD_WHITEBOX, currentColor);

            // Example: displayAmount 100 in the range 50 to 150 gives 0.5 and a 512 pixel fill.
            float percentage = (displayAmount - minAmount) / (float)(maxAmount - minAmount);
            int barwidth = (int)(mainRect.Width * percentage);

            Rectangle activeBarRect = new Rectangle(mainRect.X, mainRect.Y +  vertOffset, barwidth, BARSIZE);

            spriteBatch.Draw(texture, activeBarRect, Helpers.COORD_WHITEBOX, Helpers.COLOR_BARCOLOR);

            spriteBatch.Draw(texture, new Rectangle(activeBarRect.X + activeBarRect.Width, activeBarRect.Y, activeBarRect.Height, activeBarRect.Height), new Rectangle(32 * 3, 0, 32, 32), Helpers.COLOR_BARCOLOR, 0.0f, new Vector2(0, 0), SpriteEffects.FlipHorizontally, 0.0f);
            spriteBatch.Draw(texture, new Rectangle(activeBarRect.X - activeBarRect.Height, activeBarRect.Y, activeBarRect.Height, activeBarRect.Height), new Rectangle(32 * 3, 0, 32, 32), Helpers.COLOR_BARCOLOR);
            // The right track cap takes the bar colour only once the fill is complete, as it is
            // throughout the level-up pause.
            spriteBatch.Draw(texture, new Rectangle(activeBarRect.X + mainRect.Width, activeBarRect.Y, activeBarRect.Height, activeBarRect.Height), new Rectangle(32 * 3, 0, 32, 32), percentage >= 1.0f ? Helpers.COLOR_BARCOLOR: currentColor, 0.0f, new Vector2(0,0), SpriteEffects.FlipHorizontally, 0.0f);

            // Faint quarter marks at 25, 50 and 75 percent of the width.
            spriteBatch.Draw(texture, new Rectangle(mainRect.X + (int)(mainRect.Width*0.25f), mainRect.Y + vertOffset, 4, BARSIZE), Helpers.COORD_WHITEBOX, new Color(0, 0, 0, 64));
            spriteBatch.Draw(texture, new Rectangle(mainRect.X + mainRect.Width/2, mainRect.Y + vertOffset, 4, BARSIZE), Helpers.COORD_WHITEBOX, new Color(0, 0, 0, 64));
            spriteBatch.Draw(texture, new Rectangle(mainRect.X + (int)(mainRect.Width * 0.75f), mainRect.Y + vertOffset, 4, BARSIZE), Helpers.COORD_WHITEBOX, new Color(0, 0, 0, 64));

            string levelNumber = currentLevel.ToString();
            Vector2 levelNumberSize = font.MeasureString(levelNumber);
            
            // The current level is right-aligned 16 pixels left of the bar, and the next level
            // sits 16 pixels right of it.
            spriteBatch.DrawString(font, currentLevel.ToString(), new Vector2(mainRect.X-levelNumberSize.X-16, mainRect.Y-14), Helpers.COLOR_DARKBROWN);
            spriteBatch.DrawString(font, (currentLevel+1).ToString(), new Vector2(mainRect.X + mainRect.Width +16, mainRect.Y - 14), Helpers.COLOR_DARKBROWN);


            // Labels are drawn last so they sit over the bar.
            for (int i = 0; i < xpDigits.Count; i++)
            {
                xpDigits[i].Draw(fontRoboto, spriteBatch);
            }

        }
    }
    /// <summary>
    /// Floating "+Nxp" label that grows from four times to normal size over SPAWNTIME, holds for
    /// IDLETIME and shrinks to nothing over SPAWNTIME. It then reports itself for removal, about
    /// 1.4 seconds in all.
    /// </summary>
    class XPdigit
    {
        private enum DigitState {spawning, floating, despawning, dead };

        string text;
        Vector2 position;
        float size;


        int stateTimer;
        DigitState digitState;

        float SPAWNTIME = 300;
        float IDLETIME = 800;

        public bool GetMarkedForRemoval { get { return digitState == DigitState.dead; } }

        public XPdigit( Vector2 pos, string _text)
        {
            text = _text;
            position = pos;
            size = 1.0f;
        }

        public void Update(GameTime gameTime)
        {
            // Rises 0.02 pixels per millisecond, 20 pixels a second, in every state.
            position.Y -= 0.02f * gameTime.ElapsedGameTime.Milliseconds;

            switch (digitState)
            {
                case DigitState.spawning:
                    stateTimer += gameTime.ElapsedGameTime.Milliseconds;
                    // SPAWNTIME is a float, so this is not integer division.
                    float spawnLerp = stateTimer / SPAWNTIME;
                    size = MathHelper.Lerp(4.0f, 1.0f, spawnLerp);

                    // Leftover milliseconds are dropped when a phase ends, since the timer resets
                    // to zero instead of carrying the excess.
                    if (stateTimer > SPAWNTIME)
                    {
                        stateTimer = 0;
                        digitState = DigitState.floating;
                    }
                    break;
                case DigitState.floating:
                    stateTimer += gameTime.ElapsedGameTime.Milliseconds;
                    if (stateTimer > IDLETIME)
                    {
                        stateTimer = 0;
                        digitState = DigitState.despawning;
                    }
                    break;
                case DigitState.despawning:
                    stateTimer += gameTime.ElapsedGameTime.Milliseconds;
                    float despawnLerp = stateTimer / SPAWNTIME;
                    size = MathHelper.Lerp(1.0f, 0.0f, despawnLerp);

                    if (stateTimer > SPAWNTIME)
                    {
                        stateTimer = 0;
                        digitState = DigitState.dead;
                    }
                    break;
                default:
                    return;
            }
        }
        /// <summary>
        /// Eight one-pixel offsets form a faint dark outline, two offset copies form a drop shadow,
        /// and the white text goes on top. The origin is the text centre, so scaling grows and
        /// shrinks the text about position.
        /// </summary>
        public void Draw(SpriteFont font, SpriteBatch spriteBatch)
        {
            Vector2 strSize = font.MeasureString(text);
            Vector2[] offsets = new Vector2[]
            {
                new Vector2(1,-1),
                new Vector2(1,1),
                new Vector2(-1,-1),
                new Vector2(-1,1),
                new Vector2(0,-1),
                new Vector2(0,1),
                new Vector2(1,0),
                new Vector2(-1,0)
            };

            for (int i = 0; i < offsets.Length; i++)
            {
                spriteBatch.DrawString(font, text, position + offsets[i], new Color(0, 0, 0, 64), 0.0f, new Vector2(strSize.X / 2, strSize.Y / 2), size, SpriteEffects.None, 0.0f);
            }

            spriteBatch.DrawString(font, text, position+ new Vector2(2,2), new Color(0,0,0,128), 0.0f, new Vector2(strSize.X/2, strSize.Y/2), size, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(font, text, position + new Vector2(3, 3), new Color(0, 0, 0, 64), 0.0f, new Vector2(strSize.X / 2, strSize.Y / 2), size, SpriteEffects.None, 0.0f);
            spriteBatch.DrawString(font, text, position, Color.White, 0.0f, new Vector2(strSize.X / 2, strSize.Y / 2), size, SpriteEffects.None, 0.0f);
        }
    }
}
