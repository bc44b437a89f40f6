using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Google.Protobuf;
using log4net;
using log4net.Appender;
using log4net.Config;
using Newtonsoft.Json.Linq;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Games.Common;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec;
using SolreTec.Common;
using SolreTec.Common.Internal.Client;
using SolreTec.Common.Tools;
using UnityEngine;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void ClientGameLoggerWritesOneEntryPerChangeOnTheNextTick()
        {
            Settings.Model = new SimpleModel();
            PlayerLoop.Start("Game");
            var memory = new MemoryAppender();
            // A log4net MemoryAppender on the repository of the assembly that holds Log captures
            // every rendered message; entries keeps only those starting with GAME_LOG.
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Log).Assembly), memory);
            new GameObject("Logger").AddComponent<ClientGameLogger>();
            var entries = new Func<List<string>>(() => memory.GetEvents().Select(e => e.RenderedMessage).Where(m => m.StartsWith("GAME_LOG")).ToList());

            // Waits until at least count entries exist, then runs 0.45 more so that a late
            // duplicate would show up, and then requires exactly count; Expect(1) therefore fails
            // if one change produced two entries.
            void Expect(int count)
            {
                Assert.True(Play.RunUntil(() => entries().Count >= count, 1));
                Play.Run(0.45f);
                Assert.Equal(count, entries().Count);
            }

            Expect(0);
            Settings.Model.Set("AllServerBalances", new List<PBalance> { new PBalance { Place = 1, Value = 100 } });
            Expect(1);
            // Reports a local balance of 50 for place 2; the long literal matters for the invoked
            // handler's argument type.
            Settings.Invoke("OnLocalBalanceChange", 2, 50L);
            Expect(2);
            Settings.Model.Set("Jackpots", new List<PEventJackpot> { new PEventJackpot { JackpotId = 7, Accumulate = 10 } });
            Expect(3);
            // The third entry holds the server balance, the local balance and the jackpot
            // together, so each entry shows the whole current state, not only the value that
            // changed.
            Assert.Contains("P_1:V_100", entries()[2]);
            Assert.Contains("P_2:V_50", entries()[2]);
            Assert.Contains("ID_7:V_10", entries()[2]);

            // The same values again are no change.
            Settings.Model.Set("AllServerBalances", new List<PBalance> { new PBalance { Place = 1, Value = 100 } });
            Settings.Invoke("OnLocalBalanceChange", 2, 50L);
            Expect(3);
        }

        [Fact]
        public void MacAddressCheckerComparesWithTheSavedAdapters()
        {
            // A fresh folder means no mac.device_id file exists yet, so the first checker writes
            // it.
            Cfg.PathInfoFolder = Path.Combine(Path.GetTempPath(), "mac-" + Guid.NewGuid().ToString("N"));
            var file = Path.Combine(Cfg.PathInfoFolder, "mac.device_id");
            // No arguments, so collection stays enabled until the -disable_mac_collect case below.
            CommandLineArgs.Args = new string[0];
            // Each call builds a new checker, which reads the saved file again.
            MacAddressChecker Init()
            {
                var checker = new MacAddressChecker();
                checker.Init();
                return checker;
            }

            try
            {
                var first = Init();
                Assert.True(first.CheckAdapters());
                // The saved file is a JSON array of objects with a Mac string, in the same order
                // and form as ToKeyString of the current addresses.
                var saved = JArray.Parse(File.ReadAllText(file)).Select(a => (string)a["Mac"]).ToList();
                Assert.NotEmpty(saved);
                Assert.Equal(first.GetMacAddresses().Select(m => m.ToKeyString()), saved);
                Assert.True(Init().CheckAdapters());

                // An empty saved list still passes, while a list naming an adapter that is not
                // present fails.
                File.WriteAllText(file, "[]");
                Assert.True(Init().CheckAdapters());
                File.WriteAllText(file, "[{\"Mac\":\"none\"}]");
                Assert.False(Init().CheckAdapters());

                // With collection disabled the checker gives one 16-character value and passes,
                // even though the saved file still names "none".
                CommandLineArgs.Args = new[] { "-disable_mac_collect" };
                var session = Init();
                Assert.Equal(16, Assert.Single(session.GetMacAddresses()).Length);
                Assert.True(session.CheckAdapters());
            }
            finally
            {
                // Args is static, so it is reset here even when an assertion has failed.
                CommandLineArgs.Args = new string[0];
                Directory.Delete(Cfg.PathInfoFolder, true);
            }
        }

        /// <summary>
        /// Builds the tool and an AudioSource on an inactive object, applies mute, injects the
        /// source into the tool's private _bgAudioSource, and only then activates it; the source is
        /// returned so tests can watch isPlaying and mute.
        /// </summary>
        private static AudioSource Build<T>(string name, bool mute = false) where T : Component
        {
            var go = new GameObject(name);
            go.SetActive(false);
            var tool = go.AddComponent<T>();
            var source = go.AddComponent<AudioSource>();
            source.mute = mute;
            typeof(T).GetField("_bgAudioSource", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(tool, source);
            go.SetActive(true);
            return source;
        }

        [Fact]
        public void BgSoundIsOneAcrossScenesAndFollowsMuteMusicFocus()
        {
            PlayerLoop.Start("Game");
            // Starting unmuted lets the first source play on the first frame.
            Settings.GlobalModel.Set("MuteMusicFocus", false);
            var music = Build<BgSound>("Music");
            PlayerLoop.Frame(0.02f);
            Assert.True(music.isPlaying);

            SceneLogger.ChangeScene("Menu");
            // The first source survives the scene change, while a second BgSound built afterwards
            // is destroyed, so its source compares equal to null.
            Assert.True(music != null);
            var copy = Build<BgSound>("Music");
            Assert.True(copy == null);

            // The surviving source follows MuteMusicFocus at once, with no frame in between.
            Settings.GlobalModel.Set("MuteMusicFocus", true);
            Assert.True(music.mute);
            Settings.GlobalModel.Set("MuteMusicFocus", false);
            Assert.False(music.mute);
        }

        [Fact]
        public void BgSoundWithNoSourceRunsNoRetries()
        {
            PlayerLoop.Start("Game");
            // Errors logged by the loop go to the console error stream, which is captured here and
            // restored in finally so later tests write to the real one.
            var errors = new StringWriter();
            var console = Console.Error;
            Console.SetError(errors);
            try
            {
                new GameObject("Music").AddComponent<BgSound>();
                PlayerLoop.Frame(0.02f);
                // One 16-second frame gives any timed retry a chance to fire against the missing
                // source.
                PlayerLoop.Frame(16f);
            }
            finally
            {
                Console.SetError(console);
            }

            Assert.DoesNotContain(nameof(NullReferenceException), errors.ToString());
        }

        [Fact]
        public void BgSoundWakeuperStartsAStoppedUnmutedSourceAfterATenthOfASecond()
        {
            PlayerLoop.Start("Game");
            var stopped = Build<BgSoundWakeuper>("Wakeup");
            var muted = Build<BgSoundWakeuper>("Muted", true);
            // Four frames of 0.02 make 0.08 s, still short of the delay; two more make 0.12 s, and
            // by then the unmuted source has started while the muted one has not.
            for (int i = 0; i < 4; i++)
                PlayerLoop.Frame(0.02f);
            Assert.False(stopped.isPlaying);
            PlayerLoop.Frame(0.02f);
            PlayerLoop.Frame(0.02f);
            Assert.True(stopped.isPlaying);
            Assert.False(muted.isPlaying);
        }

        [Fact]
        public void CursorUtilsShowsAndHidesTheCursor()
        {
            CursorUtils.DisableCursor();
            Assert.False(Cursor.visible);
            CursorUtils.EnableCursor();
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void RocketUtilsBuildsBetInfos()
        {
            // Both argument orders and the three-argument form give 350 here.
            Assert.Equal(350ul, RocketUtils.InterpolateKF(0, 100_000_000));
            Assert.Equal(350ul, RocketUtils.InterpolateKF(100_000_000, 0, 0));

            PlayerLoop.Start("Game");
            PlayerLoop.Frame(0.5f);
            // After a 0.5 s frame the bot's Time is 500, the loop time in milliseconds; the name
            // is built from the place.
            var me = new PPilotBet { Place = 3, Bet = 10, Win = 20 }.CreatePlayerBot();
            Assert.Equal(("Player 3", 10ul, 20ul, 500L, true, true, 3), (me.Name, me.Bet, me.Win, me.Time, me.IsPlayer, me.IsCurrentDevice, me.Place));

            // A null list gives an empty result. Sorting is by Time and keeps the input order on
            // ties: b at 1, then a and c at 5 as given, so "bac".
            Assert.Empty(RocketUtils.SortBotsByWinState(null));
            var bots = new List<RoundBetInfo> { new RoundBetInfo { Name = "a", Time = 5 }, new RoundBetInfo { Name = "b", Time = 1 }, new RoundBetInfo { Name = "c", Time = 5 } };
            Assert.Equal("bac", string.Concat(bots.SortBotsByWinState().Select(b => b.Name)));

            // Name, id and place make "Bob-42#3"; with the flag true the name and place are
            // ignored and only "Player-42" is left.
            Assert.Equal("Bob-42#3", RocketUtils.CreateOtherPlayerName("Bob", 3, false, 42));
            Assert.Equal("Player-42", RocketUtils.CreateOtherPlayerName("Bob", 0, true, 42));

            // ToRocketBetInfo compares the given id with GlobalModelFields.DeviceId to set
            // IsCurrentDevice; the static is reset in finally.
            GlobalModelFields.DeviceId = 5;
            try
            {
                var own = new PPilotBot { Id = 9, Place = 2, Bet = 7, Win = 8, IsPlayer = true, CreatedAt = 11 }.ToRocketBetInfo(5, "Me");
                Assert.Equal(("Player 2", true, 11L), (own.Name, own.IsCurrentDevice, own.Time));
                // The other device's name is built from its id and place even though "Ann" is
                // passed, WinAt 12 takes the place of CreatedAt as Time, and ClientId Mobile sets
                // IsMobile.
                var other = new PPilotBot { Id = 4, Place = 1, CreatedAt = 11, WinAt = 12, ClientId = PClient.Mobile }.ToRocketBetInfo(6, "Ann");
                Assert.Equal(("Player-4#1", false, false, 12L, true), (other.Name, other.IsCurrentDevice, other.IsPlayer, other.Time, other.IsMobile));
            }
            finally
            {
                GlobalModelFields.DeviceId = 0;
            }

            // ApplyInfo writes into the model it is given, but OnFormatRefresh is counted on
            // Settings.Model's event manager, which fires once.
            var model = new SimpleModel();
            Settings.Model = new SimpleModel();
            int refreshed = 0;
            Settings.Model.EventManager.Bind("OnFormatRefresh", () => refreshed++);
            var info = new PPilotInfo { DefaultBet = 5, ValueFormat = "0.00", StateName = "96", LogoUrl = " http://logo/a b.png" };
            info.Bets.Add(new uint[] { 1, 5 });
            info.Message.Add("hi");
            RocketUtils.ApplyInfo(model, info);
            Assert.Equal(new[] { 1, 5 }, model.Get<int[]>("BetArray"));
            Assert.Equal((5u, "0.00", "96", "http://logo/ab.png", 1), (model.Get<uint>("BetDefault"), model.GetString("ValueFormat"), model.GetString("RTP"), model.GetString("LogoUrl"), refreshed));
            Assert.Equal(new[] { "hi" }, model.GetList<string>("Messages"));
        }
    }
}
