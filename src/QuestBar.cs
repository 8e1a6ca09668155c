/*
 * Shows act progress as a row of pips in a bar across the top of the screen. GenerateQuestName
 * names the act and sizes a fresh row of pips to fit beside the title, scattering a few larger
 * boss pips. Each AddQuestPip call completes the next pip in order and announces boss pips. On the
 * last pip it moves to the next act and rebuilds the row. Update refreshes hover state, and Draw
 * renders the bar, title and pips.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace acre6
{
	public class QuestBar
	{
		private const int BARWIDTH = 1024;
		private const int BARHEIGHT = 36;
		private const int PIP_GAP = 12;
		private Rectangle mainRect;
		private NameGenerator nameGenerator;
	    private string actName;
        public string GetActName
        {
            get { return actName; }
        }
        private string actNumberStr;
        private int actNumber;
		private QuestPip[] questPips;
		private SpriteFont font;
        private FanfareManager fanfareManager;
        private WordBubbleManager bubbleManager;
        private Player player;

        private Color BUBBLECOLOR = new Color(0, 160, 0);

		public QuestBar (NameGenerator _nameGenerator, SpriteFont _font, 
            FanfareManager _fanfareManager, WordBubbleManager _bubbleManager,
            Player _player)
		{
			// Centres the 1024-pixel bar: half the screen width minus half the bar width.
			mainRect = new Rectangle ((int)Helpers.GETSCREENSIZE.X / 2 - 512, 8, BARWIDTH, BARHEIGHT);
			nameGenerator = _nameGenerator;
			actNumber = 1;
			font = _font;
            // This call needs font and nameGenerator assigned first, since it measures text and
            // asks for a name.
            GenerateQuestName();
            fanfareManager = _fanfareManager;
            bubbleManager = _bubbleManager;
            player = _player;
		}

		public void AddQuestPip()
		{
			// Completes the first incomplete pip. Only this loop sets completed, in order, so
			// completed pips always form a prefix of the row.
			for (int i = 0; i < questPips.Length; i++) {
				if (!questPips[i].completed) {
					questPips[i].completed = true;

					// Check if should be the boss event (.isBig)
					if (questPips [i].isBig) {
					    string questName = nameGenerator.GetName(NameType.quest)[0];
					    fanfareManager.AddFanfare(new string[2] {"COMPLETED QUEST", questName},
					        0.45f, new Color(0, 255, 0));
					    // This text becomes the hover label that QuestPip.Draw shows.
					    questPips[i].questName = string.Format("Completed: {0}", questName);
                        bubbleManager.AddBubble("Completed Quest", questName, player.GetPosition,
                            new Color(224, 224, 224), Helpers.COLOR_BARCOLOR, BUBBLECOLOR);
                    }

					// Check if the last quest pip.
					if (i >= questPips.Length - 1) {
						actNumber++;
						// New act.
                        fanfareManager.AddFanfare(new string[2] { "YOU HAVE REACHED" , string.Format("ACT {0}", actNumber) }, 
                            0.45f, new Color(0, 255, 0));
                        bubbleManager.AddBubble("Reached", string.Format("Act {0}", actNumber), player.GetPosition, 
							new Color(224, 224, 224), Helpers.COLOR_BARCOLOR, BUBBLECOLOR);
						GenerateQuestName ();
					}
					break;
				}
			}
		}

	    private void GenerateQuestName()
	    {
	        actNumberStr = string.Format("Act {0}: ", actNumber);
	        // Quest templates have no '.', so GetName returns a single string.
	        actName = nameGenerator.GetName(NameType.quest)[0];
			Vector2 actSize = font.MeasureString (actNumberStr);
			Vector2 nameSize = font.MeasureString (actName);
			float nameWidth = actSize.X + nameSize.X;
			// Example: title text 400 pixels wide leaves 624 pixels, which gives 52 pips 12 pixels
			// apart.
			int numberOfQuestPips = (int)((mainRect.Width - nameWidth) / PIP_GAP);
			questPips = new QuestPip[numberOfQuestPips];
			int prechosen = 0;
			Vector2 pipPos = new Vector2 (mainRect.X + nameWidth + PIP_GAP, mainRect.Y + mainRect.Height / 2f);
			for (int i = 0; i < questPips.Length; i++) {
				questPips [i] = new QuestPip ();
				questPips [i].position = pipPos;
				pipPos.X += PIP_GAP;

				// Boss pips fall only between 10% and 90% of the row, and each eligible pip has a
				// 1-in-5 chance; with 52 pips that covers indices 6 to 46.
				if (i >= questPips.Length * 0.1f && i <= questPips.Length * 0.9f) {
					if (i >= prechosen) {
						if (Helpers.random.Next (5) == 0) {
							questPips [i].isBig = true;
							// After a boss pip at index i, the next one can't come before i plus
							// 10% of the row, for example i + 5 with 52 pips.
							prechosen = i + (int)(questPips.Length * 0.1f);
						}
					}
				} 
			}
		}

        public void Update(GameTime gameTime, FanfareManager fanfaremanager)
        {
			// Stops at the first incomplete pip; since pips complete in order, this refreshes
			// exactly the completed ones.
			for (int i = 0; i < questPips.Length; i++) {
				if (!questPips [i].completed)
					return;

				questPips [i].Update ();
			}

        }

        public void Draw(GameTime gameTime, Texture2D texture, SpriteBatch spriteBatch, SpriteFont font)
        {
			// Middle.
			spriteBatch.Draw (texture, mainRect, Helpers.COORD_WHITEBOX, Helpers.COLOR_DARKBROWN);

			// Left.
			spriteBatch.Draw (texture, new Rectangle (mainRect.X - mainRect.Height + 1, mainRect.Y, mainRect.Height, mainRect.Height),
				new Rectangle (96, 0, 32, 32), Helpers.COLOR_DARKBROWN, 0f, new Vector2 (0, 0), SpriteEffects.None, 0f);
			// Right.
			spriteBatch.Draw (texture, new Rectangle (mainRect.X + mainRect.Width - 1, mainRect.Y, mainRect.Height, mainRect.Height),
				new Rectangle (96, 0, 32, 32), Helpers.COLOR_DARKBROWN, 0f, new Vector2 (0, 0), SpriteEffects.FlipHorizontally, 0f);

			// The title sits 6 pixels above the bar's top edge.
			spriteBatch.DrawString (font, actNumberStr, new Vector2 (mainRect.X, mainRect.Y - 6), Color.White);
			Vector2 actSize = font.MeasureString (actNumberStr);
			spriteBatch.DrawString (font, actName, new Vector2 (mainRect.X + actSize.X, mainRect.Y - 6), 
				Color.Lerp(Helpers.COLOR_DARKBROWN, Helpers.COLOR_BACKGROUND, 0.85f));

			for (int i = 0; i < questPips.Length; i++) {
				questPips [i].Draw (spriteBatch, texture, font);
			}
        }
	}

	/// <summary>
	/// A value type, so QuestBar writes fields through questPips[i] to change the array element
	/// itself.
	/// </summary>
	struct QuestPip
	{
	    public Vector2 position;
        public bool completed;
		public bool isBig;
		private bool hovering;
		public string questName;

		public void Update()
		{
			if (!isBig)
				return;

			if (!completed)
				return;

			// The hover box is 12×12 pixels centred on the pip. Only completed boss pips get this
			// far, so only they ever show a label.
			Rectangle rect = new Rectangle ((int)position.X - 6, (int)position.Y - 6, 12, 12);
			if (rect.Contains ((int)InputManager.getMousePosition.X, (int)InputManager.getMousePosition.Y)) {
				hovering = true;
			} else {
				hovering = false;
			}
		}

		public void Draw(SpriteBatch spriteBatch, Texture2D texture, SpriteFont font) 
		{
			// Boss pips use an 8-pixel square and others a 4-pixel one, rotated about 45 degrees
			// (0.785 rad) around the centre so they draw as diamonds. They are green once
			// completed and black before that.
			Rectangle rect = new Rectangle (66, 2, isBig ? 8 : 4, isBig ? 8 : 4);
			spriteBatch.Draw (texture, position,
				rect,
			    completed ? new Color(0, 255, 0) : Color.Black, 
				0.785f,
				new Vector2 (rect.Width / 2, rect.Height / 2), 1f,
				SpriteEffects.None, 0);
			
			if (hovering) {
				Color color = new Color(0, 160, 0);
				Vector2 nameSize = font.MeasureString (questName);
				// The label box is centred on the mouse x, 20 pixels below the pip and half the
				// text height tall, with caps on each side like the main bar.
				Rectangle rectangle = new Rectangle ((int)(InputManager.getMousePosition.X - nameSize.X / 2), 
					(int)position.Y + 20, (int)nameSize.X, (int)nameSize.Y / 2);
				spriteBatch.Draw (texture, rectangle, Helpers.COORD_WHITEBOX, color);
				spriteBatch.Draw (texture, new Rectangle (rectangle.X - rectangle.Height, rectangle.Y, rectangle.Height, rectangle.Height),
					new Rectangle (96, 0, 32, 32), color, 0f, new Vector2 (0, 0), SpriteEffects.None, 0f);
				spriteBatch.Draw (texture, new Rectangle (rectangle.X + rectangle.Width, rectangle.Y, rectangle.Height, rectangle.Height),
					new Rectangle (96, 0, 32, 32), color, 0f, new Vector2 (0, 0), SpriteEffects.FlipHorizontally, 0f);

				spriteBatch.DrawString (font, questName, new Vector2 (rectangle.X, rectangle.Y - 10), Color.White);
			}
		}
	}
}
