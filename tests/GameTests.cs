/*
 * Tests the game end to end against one shared Window that is run for a single frame so its
 * content and parts exist. Private fields are read through reflection, InputManager's static
 * states are written directly to fake presses and clicks, and parts are stepped with a fixed 100
 * ms frame. Most tests call Restart first so parts start fresh, and some seed Helpers.random so
 * maps and names come out the same each run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace acre6
{
    /// <summary>
    /// One real window (under xvfb-run where there is no display) loads the content and joins the
    /// parts; each test starts a new game in it and drives the parts as the window does.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Static, so every test shares this window; a test that skips Restart sees whatever
        /// earlier tests left behind.
        /// </summary>
        static readonly Window window = Start();

        static Window Start()
        {
            Window started = new Window();
            // One frame lets the game initialize, which loads content and builds the parts, before
            // any test reads them.
            started.RunOneFrame();
            return started;
        }

        static T Get<T>(object owner, string field)
        {
            // Only non-public instance fields of the runtime type are found; an unknown name makes
            // GetField return null and the call throw NullReferenceException.
            return (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        static T Part<T>(string field)
        {
            return Get<T>(window, field);
        }

        static void SetInput(string field, object state)
        {
            typeof(InputManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, state);
        }

        static void Press(Keys key)
        {
            // A default KeyboardState has no key down, so the next read of GetKeyboardClick(key)
            // is true; this holds only for updates that skip InputManager.Update, which would
            // replace both states with a real poll.
            SetInput("lastKeyboardState", new KeyboardState());
            SetInput("keyboardState", new KeyboardState(key));
        }

        static void Run(Action<GameTime> update, int frames)
        {
            // Each frame has 100 ms elapsed, so ten frames make one second of game time.
            for (int i = 0; i < frames; i++)
                update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(100)));
        }

        static void RunWindow(int frames)
        {
            // Window.Update is protected, so it is found with NonPublic and invoked by reflection.
            MethodInfo update = typeof(Window).GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance);
            Run(gameTime => update.Invoke(window, new object[] { gameTime }), frames);
        }

        static string[] Fanfares()
        {
            // Lines of each queued fanfare are joined with spaces, so { "YOU HAVE REACHED", "YEAR
            // 1" } becomes "YOU HAVE REACHED YEAR 1"; queue order is front first, so Last is the
            // newest.
            return Get<Queue<Fanfare>>(Part<FanfareManager>("fanfareManager"), "fanfares").Select(f => string.Join(" ", f.lines)).ToArray();
        }

        static void UpdateXPBar(GameTime gameTime)
        {
            // Passes the same parts the window passes, so the XP bar runs alone without the rest
            // of the frame.
            Part<XPBar>("xpBar").Update(gameTime, Part<FanfareManager>("fanfareManager"), Part<WordBubbleManager>("wordBubbleManager"), Part<Player>("player"));
        }

        [Fact]
        public void StartLaysTheMapAndNamesBothArrows()
        {
            window.Restart();
            Assert.Equal(684, Part<Location[]>("locations").Length);
            PlaceArrow[] arrows = Get<PlaceArrow[]>(Part<PlaceArrowManager>("placeArrowManager"), "arrows");
            Assert.All(arrows, arrow => Assert.False(string.IsNullOrEmpty(Get<string>(arrow, "name"))));
        }

        [Fact]
        public void PauseMenuWritesTheLogAndRestarts()
        {
            window.Restart();
            // A fresh temporary HOME with an empty Desktop lets the test count the files the menu
            // writes there.
            string home = Directory.CreateTempSubdirectory().FullName, desktop = Path.Combine(home, "Desktop");
            Directory.CreateDirectory(desktop);
            Environment.SetEnvironmentVariable("HOME", home);
            PauseMenu menu = Part<PauseMenu>("pauseMenu");
            Action<GameTime> update = gameTime => menu.Update(gameTime, window, Part<QuestLog>("questLog"));

            // L before Escape is expected to write nothing; only after Escape does L produce the
            // single file.
            Press(Keys.L);
            Run(update, 1);
            Assert.Empty(Directory.GetFiles(desktop));
            Press(Keys.Escape);
            Run(update, 1);
            Press(Keys.L);
            Run(update, 1);
            Assert.StartsWith("Acre 6 adventure log", File.ReadAllText(Directory.GetFiles(desktop).Single()));

            Location[] map = Part<Location[]>("locations");
            // R in the paused menu is expected to restart, which swaps in a new locations array.
            Press(Keys.R);
            Run(update, 1);
            Assert.NotSame(map, Part<Location[]>("locations"));
        }

        [Fact]
        public void QuestPipsCompleteQuestsAndTheLastStartsTheNextAct()
        {
            // A fixed seed keeps the pip count and generated names the same from run to run.
            Helpers.random = new Random(1);
            window.Restart();
            QuestBar questBar = Part<QuestBar>("questBar");
            int pips = Get<QuestPip[]>(questBar, "questPips").Length;

            // All pips but one: quests complete along the way, but the act must not change yet.
            for (int i = 0; i < pips - 1; i++)
                questBar.AddQuestPip();
            Assert.Contains(Fanfares(), fanfare => fanfare.StartsWith("COMPLETED QUEST "));
            Assert.DoesNotContain("YOU HAVE REACHED ACT 2", Fanfares());

            questBar.AddQuestPip();
            Assert.Equal("YOU HAVE REACHED ACT 2", Fanfares().Last());
            Assert.DoesNotContain(Get<QuestPip[]>(questBar, "questPips"), pip => pip.completed);
        }

        [Fact]
        public void EachLevelTakesThreeTimesTheXPOfTheLast()
        {
            window.Restart();
            XPBar xpBar = Part<XPBar>("xpBar");

            // By these numbers level 1 needs 50 in total and level 2 needs 150.
            xpBar.AddAmount(49);
            Run(UpdateXPBar, 5);
            Assert.Empty(Fanfares());
            xpBar.AddAmount(1);
            Run(UpdateXPBar, 10);
            Assert.Equal(new[] { "YOU HAVE REACHED LEVEL 1" }, Fanfares());

            xpBar.AddAmount(99);
            Run(UpdateXPBar, 5);
            Assert.Single(Fanfares());
            xpBar.AddAmount(1);
            Run(UpdateXPBar, 5);
            Assert.Equal("YOU HAVE REACHED LEVEL 2", Fanfares().Last());

            // Total becomes 750, and the shown amount is expected to stop at 450, three times 150.
            xpBar.AddAmount(600);
            Run(UpdateXPBar, 5);
            Assert.Equal(450, Get<int>(xpBar, "displayAmount"));
        }

        [Fact]
        public void CalendarRunsThroughTheYearAndStartsTheNext()
        {
            window.Restart();
            DateBar dateBar = Part<DateBar>("dateBar");
            Action<GameTime> update = gameTime => dateBar.Update(gameTime, Part<FanfareManager>("fanfareManager"));

            // 300 frames are 30 s of game time and reach July; 600 frames, one minute, finish the
            // year.
            Run(update, 300);
            Assert.Equal("Year 0/Jul 00", dateBar.GetDate);
            Run(update, 300);
            Assert.Equal(new[] { "YOU HAVE REACHED YEAR 1" }, Fanfares());
            Assert.StartsWith("Year 1/", dateBar.GetDate);
        }

        [Fact]
        public void NamesAreFilledFromTheDictionary()
        {
            NameGenerator names = new NameGenerator();
            // Assert.Subset checks that all eight names are among the loaded word lists' names.
            Assert.Subset(Get<WordList[]>(names, "words").Select(list => list.name).ToHashSet(),
                new HashSet<string> { "KILL", "ACQUIRE", "ADJECTIVE", "NOUN", "MONSTER", "PERSON", "QUESTNOUN", "GEOGRAPHY" });
            foreach (NameType type in Enum.GetValues<NameType>())
            {
                string[] name = names.GetName(type);
                // Monster and item names come in two parts, every other type in one.
                Assert.Equal(type == NameType.monster || type == NameType.item ? 2 : 1, name.Length);
                // No '{' may remain, so every placeholder in a template has been filled.
                Assert.All(name, part => Assert.DoesNotContain("{", part));
            }
        }

        [Fact]
        public void PlayerWalksToTheClickAndFindsTheGoodieThere()
        {
            Helpers.random = new Random(2);
            window.Restart();
            Player player = Part<Player>("player");
            Location goodie = Part<Location[]>("locations").First(location => Get<bool>(location, "HasGoodie"));
            Vector2 target = goodie.GetPosition + new Vector2(16, 16);

            SetInput("lastMouseState", new MouseState());
            // Left button down now and up in the last state makes exactly one click at the target.
            SetInput("mouseState", new MouseState((int)target.X, (int)target.Y, 0, ButtonState.Pressed,
                ButtonState.Released, ButtonState.Released, ButtonState.Released, ButtonState.Released));
            // Player.Update is run directly once so the faked click sets the target; RunWindow's
            // own InputManager.Update would replace the faked states.
            Run(player.Update, 1);
            // At 0.15 px/ms a 100 ms frame moves 15 px, so 100 frames cover up to 1500 px, more
            // than the screen's width.
            RunWindow(100);

            Assert.Equal(target, player.GetPosition);
            Assert.NotEmpty(Get<List<WalkMark>>(player, "walkMarks"));
            Assert.False(Get<bool>(goodie, "HasGoodie"));
            Assert.NotEmpty(Get<List<WordBubble>>(Part<WordBubbleManager>("wordBubbleManager"), "bubbles"));
        }

        [Fact]
        public void WalkingToAnArrowTravelsToANewPlace()
        {
            window.Restart();
            Player player = Part<Player>("player");
            WordBubbleManager bubbles = Part<WordBubbleManager>("wordBubbleManager");
            Location[] map = Part<Location[]>("locations");
            // A bubble is added first so the test can see that travel clears the bubbles.
            bubbles.AddBubble(new Vector2(640, 360));

            // X 40 is below 64 and Y 360 is the screen's middle, so the first frame travels and
            // lands at 1280 − 64.
            player.SetPosition(new Vector2(40, 360));
            RunWindow(1);
            Assert.NotSame(map, Part<Location[]>("locations"));
            Assert.Empty(Get<List<WordBubble>>(bubbles, "bubbles"));
            Assert.Equal(new Vector2(1280 - 64, 360), player.GetPosition);

            map = Part<Location[]>("locations");
            RunWindow(1);
            // Standing at 1216 is not beyond the right margin, so a second frame keeps the same
            // map.
            Assert.Same(map, Part<Location[]>("locations"));
        }

        [Fact]
        public void AFindGivesAPlacedBubbleItsXPAndALogLine()
        {
            window.Restart();
            Assert.True(Part<WordBubbleManager>("wordBubbleManager").AddBubble(new Vector2(640, 360)));
            Assert.Single(Get<List<WordBubble>>(Part<WordBubbleManager>("wordBubbleManager"), "bubbles"));
            Assert.InRange(Get<int>(Part<XPBar>("xpBar"), "currentAmount"), 5, 18);
            Assert.Equal(4, Get<List<string>>(Part<QuestLog>("questLog"), "log").Count);
        }

        [Fact]
        public void BubblesMoveApartToFreeSpotsAndAreRefusedWhenNoneIsLeft()
        {
            window.Restart();
            WordBubbleManager manager = Part<WordBubbleManager>("wordBubbleManager");
            Assert.True(manager.AddBubble("Found", "Lantern", new Vector2(640, 360), Color.Gray, Color.Black, Color.White));
            Assert.True(manager.AddBubble("Found", "Lantern", new Vector2(640, 360), Color.Gray, Color.Black, Color.White));
            // A first word of 80 'W's is too wide for any free spot, so this bubble is refused.
            Assert.False(manager.AddBubble(new string('W', 80), "Wide", new Vector2(640, 360), Color.Gray, Color.Black, Color.White));

            // 300 ms equals WordBubble's MOVETIME, so each bubble has reached its end position.
            manager.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(300)));
            List<WordBubble> bubbles = Get<List<WordBubble>>(manager, "bubbles");
            Assert.All(bubbles, bubble => Assert.Equal(bubble.GetEndPosition, Get<Vector2>(bubble, "position")));
            // Each box is centred on its end position and sized by GetRectSize, padding included.
            Rectangle[] rects = bubbles.Select(bubble => new Rectangle((bubble.GetEndPosition - bubble.GetRectSize / 2).ToPoint(), bubble.GetRectSize.ToPoint())).ToArray();
            Assert.False(rects[0].Intersects(rects[1]));
        }

        [Fact]
        public void FanfaresShowOneAfterAnotherAndEnd()
        {
            window.Restart();
            FanfareManager fanfareManager = Part<FanfareManager>("fanfareManager");
            // 60 XP passes level 1's 50, so the level fanfare is queued ahead of the year one.
            Part<XPBar>("xpBar").AddAmount(60);
            Run(UpdateXPBar, 5);
            fanfareManager.AddFanfare(new[] { "YOU HAVE REACHED", "YEAR 1" }, 0.15f, Helpers.COLOR_DARKBROWN);
            Assert.Equal(new[] { "YOU HAVE REACHED LEVEL 1", "YOU HAVE REACHED YEAR 1" }, Fanfares());

            // 33 frames make 3300 ms, exactly FADETIME × 2 + HOLDTIME, so the 33rd update removes
            // the first fanfare and the timer restarts for the second.
            Run(fanfareManager.Update, 33);
            Assert.Equal(new[] { "YOU HAVE REACHED YEAR 1" }, Fanfares());
            Run(fanfareManager.Update, 33);
            Assert.Empty(Fanfares());
        }
    }
}
