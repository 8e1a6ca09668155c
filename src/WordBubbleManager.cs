/*
 * Places two-word labels on screen so they overlap neither each other nor the screen edge, and
 * owns the list of placed bubbles. The random AddBubble rolls a monster or item name, credits XP
 * to the bar and logs the name in the quest log, then hands the words to the placement overload.
 * Placement tries a fixed set of directions from the spawn point. GetSuitablePosition walks each
 * direction outward, testing candidates against placed bubbles through DoesIntersect, and the
 * nearest free spot is kept. Update, DrawTail and Draw forward to every placed bubble in insertion
 * order.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
    public class WordBubbleManager
    {
        /// <summary>
        /// Kept clear on all four screen edges, and also added to a candidate bubble's width during
        /// placement so that neighbours keep a horizontal gap.
        /// </summary>
        const int SCREENMARGIN = 32;
        /// <summary>
        /// First step, in units of the direction vector, at which a candidate is tested, so a
        /// bubble never lands on its spawn point.
        /// </summary>
        const int MIN_DISTANCE = 64;

        SpriteFont font;
        /// <summary>
        /// Bubbles that found a spot; their end positions are what later placements must avoid.
        /// </summary>
        List<WordBubble> bubbles;
        NameGenerator nameGenerator;
        XPBar xpBar;
        QuestLog questLog;
        public WordBubbleManager(SpriteFont _font, Window window, XPBar _xpbar, NameGenerator _nameGenerator, QuestLog _questlog)
        {
            font = _font;
            bubbles = new List<WordBubble>();
            nameGenerator = _nameGenerator;
            questLog = _questlog;
            xpBar = _xpbar;
        }
        /// <summary>
        /// Returns whether the bubble was placed. The XP and quest log entry are recorded before
        /// placement, so they stand even when this returns false.
        /// </summary>
        public bool AddBubble(Vector2 spawnPosition)
        {
            int xpAmount = 0;
            string[] name = null;
            Color[] colors = null;

            // Values 71 to 99 give a monster (29 in 100 rolls) and 0 to 70 an item. The upper
            // bound of Next is exclusive, so monsters give 10 to 18 XP and items 5 to 14.
            int randomType = Helpers.random.Next(100);
            if (randomType > 70)
            {
                name = nameGenerator.GetName(NameType.monster);
                colors = new Color[] {Color.Black, Color.White, new Color(255, 64, 64) };
                xpAmount += Helpers.random.Next(10, 19);
            }
            else
            {
                name = nameGenerator.GetName(NameType.item);
                colors = new Color[] { new Color(160, 160, 160), Color.Black, Color.White };
                xpAmount += Helpers.random.Next(5, 15);
            }

            xpBar.AddAmount(xpAmount);

            // The name must have at least two parts; both are used here and as the bubble's two
            // words.
            questLog.AddEntry(String.Format("{0} {1}", name[0], name[1]));

            return AddBubble(name[0], name[1], spawnPosition, colors );
        }

        /// <summary>
        /// Bubble text and colours are supplied directly. Unlike the random overload, this adds no
        /// XP and no log entry, which is why the level-up code in XPBar can call it.
        /// </summary>
        public bool AddBubble(string _word1, string _word2, Vector2 _spawnposition, params Color[] colors)
        {
            WordBubble bubble = new WordBubble(_word1, _word2, _spawnposition, font, colors);

            // Eighteen directions, not normalised: each step along (4, 0.3) moves about four times
            // as far as along (0, -1), so the wide directions reach the screen edges in fewer
            // steps.
            Vector2[] directions = new Vector2[]
            {
                //center
                new Vector2(0, -1),
                new Vector2(1, -1),
                new Vector2(-1, -1),
                new Vector2(0, 1),
                new Vector2(1, 1),
                new Vector2(-1, 1),
                //half offset
                new Vector2(0.5f, 1),
                new Vector2(-0.5f, 1),
                new Vector2(0.5f, -1),
                new Vector2(-0.5f, -1),
                //side offset
                new Vector2(-2, -0.5f),
                new Vector2(-2, 0.5f),
                new Vector2(2, -0.5f),
                new Vector2(2, 0.5f),
                //wide offset
                new Vector2(4, 0.3f),
                new Vector2(4, -0.3f),
                new Vector2(-4, 0.3f),
                new Vector2(-4, -0.3f)
            };
            bool success = false;
            Vector2 endPosition = new Vector2();
            int shortestDistance = Int32.MaxValue;
            for (int i = 0; i < directions.Length; i++)
            {
                Vector2 foundPosition;
                int foundDistance;
                // Distances are compared in pixels, and with the strict less-than an equal
                // distance keeps the earlier direction in the array. Example: straight up, free at
                // step 64, gives distance 64, while (1, -1) at step 64 gives about 90, so up wins.
                if (GetSuitablePosition(bubble, directions[i], _spawnposition, out foundPosition, out foundDistance))
                {
                    if (foundDistance < shortestDistance)
                    {
                        endPosition = foundPosition;
                        shortestDistance = foundDistance;
                        success = true;
                    }
                }
            }

            // No direction found a free spot, so the bubble is dropped and never added to the
            // list.
            if (!success)
            {
                Console.WriteLine("Failed to find a spot for bubble: {0}", bubble.GetText);
                return false;
            }
            bubble.SetEndPosition(endPosition);
            bubbles.Add(bubble);
            return true;
        }

        /// <summary>
        /// Walks from spawnPosition along moveDir in steps of 8. Returns the first position whose
        /// rectangle fits on screen and overlaps no placed bubble, along with its whole-pixel
        /// distance from the spawn point.
        /// </summary>
        private bool GetSuitablePosition(WordBubble bubble, Vector2 moveDir, Vector2 spawnPosition, out Vector2 endPosition, out int distance)
        {

            distance = 0;
            endPosition = new Vector2();

            for (int i = MIN_DISTANCE; i < 8192; i += 8)
            {
                Vector2 checkPosition = spawnPosition + moveDir * i;

                // The candidate rectangle is centred on the check position and widened by
                // SCREENMARGIN, 16 pixels per side. Placed bubbles are tested at their plain size,
                // so accepted bubbles sit at least that far apart horizontally.
                Rectangle bubbleRect = new Rectangle((int)(checkPosition.X - (bubble.GetRectSize.X + SCREENMARGIN) / 2), (int)(checkPosition.Y - (bubble.GetRectSize.Y + 0) / 2), (int)(bubble.GetRectSize.X + SCREENMARGIN), (int)(bubble.GetRectSize.Y + 0));

                // The first candidate that leaves the margin-inset screen ends the search in this
                // direction, even though farther steps were never tried.
                if (bubbleRect.Y < SCREENMARGIN || bubbleRect.Y + bubbleRect.Height > Helpers.GETSCREENSIZE.Y - SCREENMARGIN || bubbleRect.X < SCREENMARGIN || bubbleRect.X + bubbleRect.Width > Helpers.GETSCREENSIZE.X - SCREENMARGIN)
                {
                    return false;
                }

                if (DoesIntersect(bubbleRect))
                {
                    //if we choose spot already taken, try again
                }
                else
                {
                    //else done! put bubble_ here (and return to start a new one)
                    distance = (int)Vector2.Distance(checkPosition, spawnPosition);
                    endPosition = checkPosition;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Builds each placed bubble's rectangle around the end position given to it by
        /// SetEndPosition, centred and without the margin.
        /// </summary>
        private bool DoesIntersect(Rectangle bubbleRect)
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                Vector2 pos = bubbles[i].GetEndPosition;

                Rectangle okBubbleRect = new Rectangle((int)(pos.X - (bubbles[i].GetRectSize.X) / 2), (int)(pos.Y - (bubbles[i].GetRectSize.Y) / 2), (int)(bubbles[i].GetRectSize.X), (int)(bubbles[i].GetRectSize.Y));
                if (bubbleRect.Intersects(okBubbleRect))
                {
                    return true;
                }
            }
            return false;
        }

        public void Clear()
        {
            bubbles.Clear();
        }

        public void Update(GameTime gameTime)
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                bubbles[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Tails get a pass separate from Draw, so the caller can layer all tails relative to all
        /// bubble bodies.
        /// </summary>
        public void DrawTail(GameTime gameTime, SpriteBatch spritebatch, Texture2D texture)
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                bubbles[i].DrawTail(spritebatch, texture);
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spritebatch, Texture2D texture)
        {
            for (int i = 0; i < bubbles.Count; i++)
            {
                bubbles[i].Draw(gameTime, spritebatch, texture, font);
            }
        }


    }
}
