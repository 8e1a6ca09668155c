/*
 * Holds the game's shared colours, tile size, screen size and Random, plus small helpers for
 * angles, pulsing, in-place shuffling and reading text files.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace acre6
{
	public static class Helpers
	{
		public static Color COLOR_DARKBROWN = new Color (140, 130, 110);
		public static Color COLOR_WORDBUBBLE = Color.White;
		public static Color COLOR_BACKGROUND = new Color (206, 200, 180);
		public static Color COLOR_BARCOLOR = new Color(255, 200, 0);

		public static int CONSTANTS_TILESIZE = 32;

		public static Rectangle COORD_WHITEBOX = new Rectangle (66, 2, 26, 26);

		/// <summary>
		/// Starts as (0,0) until assigned; PauseMenu and QuestBar read it for layout.
		/// </summary>
		public static Vector2 GETSCREENSIZE;

		public static Random random = new Random();

		/// <summary>
		/// The angle is in radians: distance 2 at angle π/2 gives (0, 2).
		/// </summary>
		public static Vector2 GetAngledVector(float distance, float angle)
		{
			Vector2 vector = new Vector2(0, 0);
			vector.Y += (float)Math.Sin(angle) * distance;
			vector.X += (float)Math.Cos(angle) * distance;

			return vector;
		}

		/// <summary>
		/// Returns the angle in radians from position toward targetPosition, the direction that
		/// GetAngledVector turns back into a vector.
		/// </summary>
		public static float GetVectorAngle(Vector2 position, Vector2 targetPosition)
		{
			Vector2 diff = targetPosition - position;
			float xDiff = diff.X;
			float yDiff = diff.Y;

			return (float)Math.Atan2(yDiff, xDiff);
		}

		public static float Pulse(int timer, float amount, float pulseSpeed)
		{
			return (float)(amount * Math.Sin(timer * pulseSpeed));
		}

		/// <summary>
		/// Fisher–Yates shuffle in place: n walks down from the end, and each slot is swapped with
		/// a random slot at or below it.
		/// </summary>
		public static void Shuffle<T>(this Random rng, T[] array)
		{
			int n = array.Length;
			while (n > 1) {
				int k = rng.Next (n--);
				T temp = array [n];
				array [n] = array [k];
				array [k] = temp;
			}
		}

		public static string GetFileContents(string filepath)
		{
			string text = "";
			try {
				using (FileStream fileStream = File.Open (filepath, FileMode.Open, FileAccess.Read))
				using (StreamReader sr = new StreamReader (fileStream)) {
					text = sr.ReadToEnd ();
				}
				// Off Windows, Windows line endings are turned into \n; GetWords also splits on
				// both forms.
				if (Environment.OSVersion.Platform != PlatformID.Win32NT)
					text = text.Replace ("\r\n", "\n");
			} catch {
				return null;
			}
			return text;
		}
	}
}
