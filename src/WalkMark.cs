/*
 * Position and angle recorded for a single mark.
 */
using Microsoft.Xna.Framework;

namespace acre6
{
    struct WalkMark
    {
        public Vector2 position;
        public float angle;
    }
}
