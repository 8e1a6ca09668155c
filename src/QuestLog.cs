/*
 * Collects dated adventure-log lines, writes them to a text file on the desktop, and briefly shows
 * a centered message saying whether the save worked. Each entry is prefixed with the date from the
 * shared DateBar. The first three slots are placeholders that WriteFile overwrites with a header.
 * Update counts down the message timer, and Draw checks it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.IO;

namespace acre6
{
    public class QuestLog
    {
        private List<String> log;
        private DateBar datebar;

        private int displayTimer;
        private string displayString;

        public QuestLog(DateBar _datebar)
        {
            this.log = new List<String>();
            this.datebar = _datebar;

            // Three placeholder entries reserve slots 0 to 2, which WriteFile replaces with the
            // title, the save time and a blank line.
            AddEntry(string.Empty);
            AddEntry(string.Empty);
            AddEntry(string.Empty);
        }

        public void Update(GameTime gameTime)
        {
            if (this.displayTimer <= 0) return;
            this.displayTimer = Math.Max(this.displayTimer - gameTime.ElapsedGameTime.Milliseconds, 0);
        }

        public void AddEntry(string text)
        {
            this.log.Add(String.Format("{0}: {1}", this.datebar.GetDate, text));
        }

        public bool WriteFile()
        {
            DateTime time = DateTime.Now;
            string filename = "Acre6_Log_{0}-{1}-{2}_{3}_{4}.txt";
            // Fields are not zero-padded, so month 3 gives 3 rather than 03; two saves in the same
            // minute target the same file name.
            filename = String.Format(filename, time.Year, time.Month, time.Day, time.Hour, time.Minute);
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            string path = Path.Combine(desktopPath, filename);

            /* Write out output */
            this.log[0] = "Acre 6 adventure log";
            this.log[1] = String.Format(
                "{0} {1}, {2} / {3}",
                time.ToString("MMMM"),
                time.Day, 
                time.Year, 
                time.ToString("HH:mm")
                );
            this.log[2] = string.Empty;

            /* Actually write the thing out*/
            try
            {
                // StreamWriter given a path creates the file or overwrites an existing one.
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(path))
                {
                    for (int i = 0; i < this.log.Count; i++)
                    {
                        file.WriteLine(this.log[i]);
                    }

                }
                this.displayString = string.Format("Saved {0} to the desktop.", filename);
                this.displayTimer = 7 * 1000;
                return true; 
            }
            catch {}

            // Any exception while writing ends up here and shows the failure message for 3 seconds
            // instead of the 7-second success message.
            this.displayString = "There was a problem saving the log file.";
            this.displayTimer = 3 * 1000;
            return false;
        }

        public void Draw(SpriteBatch spriteBatch, Texture2D texture, SpriteFont font)
        {
            if (this.displayTimer <= 0) return;

            Vector2 measurements = font.MeasureString(this.displayString);
            int w = (int) measurements.X + 20;

            // The box is centered horizontally with 10 pixels of padding on each side, starts 40
            // pixels below screen center and is half the text height tall; the text is drawn 10
            // pixels above its top.
            Rectangle rekt = new Rectangle(
                (int) Helpers.GETSCREENSIZE.X / 2 - w / 2, 
                (int) Helpers.GETSCREENSIZE.Y / 2 + 40, 
                w,                                              (int) measurements.Y / 2
                );

            spriteBatch.Draw(texture, rekt, Helpers.COORD_WHITEBOX, Helpers.COLOR_DARKBROWN);
            spriteBatch.DrawString(font, this.displayString, new Vector2(rekt.X + 10, rekt.Y - 10), Color.White);
        }

    }
}
