/*
 * Polls keyboard and mouse once per frame and keeps the previous poll beside the current one, so a
 * key press or left click reads true only on the frame it begins.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace acre6
{
    /// <summary>
    /// Keeps this frame's and the last frame's keyboard and mouse states, so a press is seen once.
    /// </summary>
    public static class InputManager
    {
        private static KeyboardState keyboardState, lastKeyboardState;
        private static MouseState mouseState, lastMouseState;

        public static Vector2 getMousePosition { get { return new Vector2(mouseState.X, mouseState.Y); } }

        /// <summary>
        /// Call once per frame before any query; a second call in one frame copies the fresh state
        /// into the last state, and a press begun that frame is then lost.
        /// </summary>
        public static void Update()
        {
            lastKeyboardState = keyboardState;
            lastMouseState = mouseState;
            keyboardState = Keyboard.GetState();
            mouseState = Mouse.GetState();
        }

        public static bool GetKeyboardClick(Keys key)
        {
            return keyboardState.IsKeyDown(key) && lastKeyboardState.IsKeyUp(key);
        }

        public static bool GetMouseClick()
        {
            return mouseState.LeftButton == ButtonState.Pressed && lastMouseState.LeftButton == ButtonState.Released;
        }
    }
}
