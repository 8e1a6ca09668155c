/*
 * Moves the player at a fixed speed toward the last clicked point, reading the click from
 * InputManager each frame, and drops a footprint each time MARK_DISTANCE pixels have been walked.
 * SetPosition resets position, target and footprints together, so a placed player stands still
 * with no trail. Draw paints the footprints before the player so the player covers them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
    /// <summary>
    /// Walks toward the last point clicked and leaves a trail of footprints behind it.
    /// </summary>
    public class Player
    {
        /* Pixels per millisecond */
        const float SPEED = 0.15f;
        /* Pixels walked between two footprints */
        const float MARK_DISTANCE = 8;

        private Vector2 position;
        private Vector2 targetPosition;
        private float angle;
        private float walkedDistance;
        private List<WalkMark> walkMarks;

        public Vector2 GetPosition { get { return position; } }

        public Player()
        {
            this.walkMarks = new List<WalkMark>();
            SetPosition(Helpers.GETSCREENSIZE / 2);
        }

        /// <summary>
        /// Puts the player down standing still, with no footprints behind it.
        /// </summary>
        public void SetPosition(Vector2 _position)
        {
            this.position = _position;
            this.targetPosition = _position;
            this.walkMarks.Clear();
        }

        public void Update(GameTime gameTime)
        {
            if (InputManager.GetMouseClick())
                this.targetPosition = InputManager.getMousePosition;

            // Once the target is reached, heading and the footprint counter keep their last values
            // until a new click.
            float distance = Vector2.Distance(this.position, this.targetPosition);
            if (distance <= 0f)
                return;

            this.angle = Helpers.GetVectorAngle(this.position, this.targetPosition);
            // Example: at 16 ms a frame the step is 0.15 × 16 = 2.4 px, so walked distance goes
            // 2.4, 4.8, 7.2, 9.6 and the fourth frame drops a footprint.
            float step = SPEED * gameTime.ElapsedGameTime.Milliseconds;
            // The last step lands exactly on the target, so the player stops there.
            this.position = step >= distance ? this.targetPosition : this.position + Helpers.GetAngledVector(step, this.angle);

            // Math.Min stops the final short step from counting more than the distance really
            // left.
            this.walkedDistance += Math.Min(step, distance);
            if (this.walkedDistance >= MARK_DISTANCE)
            {
                // Resetting to zero drops the overshoot (1.6 px in the example above) instead of
                // carrying it into the next footprint.
                this.walkedDistance = 0;
                this.walkMarks.Add(new WalkMark { position = this.position, angle = this.angle });
            }
        }

        public void Draw(GameTime gameTime, Texture2D texture, SpriteBatch spriteBatch)
        {
            Rectangle markRect = new Rectangle(66, 2, 6, 3);
            for (int i = 0; i < this.walkMarks.Count; i++)
                spriteBatch.Draw(texture, this.walkMarks[i].position, markRect, Helpers.COLOR_DARKBROWN * 0.4f, this.walkMarks[i].angle, new Vector2(markRect.Width / 2, markRect.Height / 2), 1f, SpriteEffects.None, 0);

            spriteBatch.Draw(texture, this.position, new Rectangle(0, 0, 32, 32), Color.Lerp(Helpers.COLOR_DARKBROWN, Color.Black, 0.75f), this.angle, new Vector2(Helpers.CONSTANTS_TILESIZE / 2, Helpers.CONSTANTS_TILESIZE / 2), 0.75f, SpriteEffects.None, 0);
        }
    }
}
