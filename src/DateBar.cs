/*
 * Tracks an in-game calendar. Update advances a millisecond timer toward a one-minute year and
 * maps the elapsed fraction onto 360 day labels built once in the constructor. At each rollover it
 * resets the timer, increments the year and queues a fanfare. Draw renders the year and, at half
 * opacity, the current day label.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
	public class DateBar
	{
		/// <summary>
		/// One game year lasts 60,000 ms of game time.
		/// </summary>
		private const int YEARMAXTIME = 1000 * 60;
		private int year;
		private string[] dates;
		private string strDate;
		private int yearTimer;

        public string GetDate { get { return string.Format("Year {0}/{1}", year, strDate); } }

		public DateBar ()
		{
			List<string> allDates = new List<string> ();
			string[] months = new string[12] { 
				"Jan", "Feb", "Mar", "Apr", "May", "Jun", 
				"Jul", "Aug", "Sep", "Oct", "Nov", "Dec" };
			for (int i = 0; i < months.Length; i++) {
				// Each month gets thirty days, numbered 00 to 29 by the D2 format, so dates holds
				// 360 labels from "Jan 00" to "Dec 29".
				for (int j = 0; j < 30; j++) {
					allDates.Add (String.Format ("{0} {1}", months [i], j.ToString ("D2")));
				}
			}
			dates = allDates.ToArray ();
		}

		public void Update(GameTime gameTime, FanfareManager fanfaremanager)
		{
			yearTimer = Math.Min (yearTimer + gameTime.ElapsedGameTime.Milliseconds, YEARMAXTIME);
			float percentage = yearTimer / (float)YEARMAXTIME;
            // Example: a yearTimer of 30000 gives 0.5 and index 180, which is "Jul 00"; at a full
            // year the index 360 is clamped to 359.
            int current = (int)MathHelper.Clamp(dates.Length * percentage, 0, dates.Length - 1);
            strDate = dates [current];
			if (yearTimer >= YEARMAXTIME) {
				yearTimer = 0;
				year++;
				fanfaremanager.AddFanfare(new string[2] { "YOU HAVE REACHED" , string.Format("YEAR {0}", year) }, 
                    0.15f, Helpers.COLOR_DARKBROWN);
			}
		}

		public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont font)
		{
			spriteBatch.DrawString (font, string.Format ("Year {0}", year), new Vector2 (7, -9), Helpers.COLOR_DARKBROWN);
			spriteBatch.DrawString (font, strDate, new Vector2 (7, 14), Helpers.COLOR_DARKBROWN * 0.5f);
		}
	}
}
