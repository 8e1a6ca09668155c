/*
 * Runs a pause overlay toggled by Escape. Update keeps a 0–200 ms fade timer that rises while
 * paused and falls after unpausing, and turns it into an alpha. While paused it also handles the
 * restart, quit and log-writing keys. Draw paints a translucent band with key hints, and only
 * while the alpha is above zero.
 */
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace acre6
{
	public class PauseMenu
	{
		private const int FADETIME = 200;
		private bool active;
		private float alpha;
		private int timer;

		public PauseMenu ()
		{
		}

		public void Update (GameTime gameTime, Window window, QuestLog questlog)
		{			
			if (InputManager.GetKeyboardClick(Keys.Escape))
				active = !active;

			if (active) {
				timer = Math.Min (timer + gameTime.ElapsedGameTime.Milliseconds, FADETIME);
			} else if (alpha > 0f) {
				timer = Math.Max (timer - gameTime.ElapsedGameTime.Milliseconds, 0);
			}
			// Example: 100 ms into the fade gives an alpha of 0.5.
			alpha = timer / (float)FADETIME;

			if (active) {
				if (InputManager.GetKeyboardClick(Keys.R)) {
					window.Restart ();
				}
				if (InputManager.GetKeyboardClick(Keys.Q)) {
					window.Quit ();
				}
                if (InputManager.GetKeyboardClick(Keys.L))
                {
                    questlog.WriteFile();
                }
			}
		}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font, Texture2D texture) {
			if (alpha <= 0f)
				return;

			// Background.
			spriteBatch.Draw (texture, new Rectangle (0, (int)Helpers.GETSCREENSIZE.Y / 2 - 25, 
				(int)Helpers.GETSCREENSIZE.X, 50), 
				Helpers.COORD_WHITEBOX, 
				Helpers.COLOR_DARKBROWN * alpha);
			string drawString = "[ESC] Continue.        [L] Write Log File.        [R] Restart.        [Q] Quit.";
			Vector2 textSize = font.MeasureString (drawString);
			spriteBatch.DrawString (font, drawString, 
				new Vector2 (Helpers.GETSCREENSIZE.X / 2f - textSize.X / 2f, 
					Helpers.GETSCREENSIZE.Y / 2f - 25f), Color.White * alpha);
		}
	}
}
