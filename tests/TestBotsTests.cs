/*
 * Tests the TestBots harness against files in a fresh temporary folder that the static TestCfg
 * points to. Each test writes device JSON and a settings file there, then rebuilds the TestBots
 * scene and a TestBotMain whose private text panels are filled in by reflection. The tests check
 * which device tokens get loaded, how result folders are numbered, and, against a live
 * GameServerListener, that bot players bet, count refused actions under their status and fill the
 * panels. Dispose tears down the scene, stops the server and removes the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using GameServer;
using Google.Protobuf;
using SolreTec.TestBots;
using TMPro;
using UnityEngine;
using Xunit;
using ZalmeNo.Internal.Proto.Stellar;

namespace Tests
{
    public class TestBotsTests : IDisposable
    {
        /// <summary>
        /// Used to reach TestBotMain's private instance fields by name.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// The Guid keeps each test instance's folder apart from other tests and earlier runs.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "testbots-" + Guid.NewGuid().ToString("N"));
        private GameServerListener _server;

        public TestBotsTests()
        {
            TestCfg.Path = _folder;
            Directory.CreateDirectory(Path.Combine(_folder, "devices"));
        }

        public void Dispose()
        {
            PlayerLoop.Start("Empty"); // destroys TestBotMain, which disposes its devices
            _server?.Stop();
            try
            {
                Directory.Delete(_folder, true);
            }
            catch (IOException)
            {
                // the logger may still be writing
            }
        }

        [Fact]
        public void LoadAllManyTokensKeepsTokensOfFilesWithAPositiveAccountIdAndSkipsBeforeTaking()
        {
            // Tokens are written as Base64 of ASCII text; Text later reads the loaded token as
            // hex, so loading must turn Base64 into hex.
            string T(string text) => Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(text));
            // a.json repeats keys: "above" comes before any account id, then ids 0, 7 and 9
            // follow, and "cut" shares a line with another key; all three tokens are expected to
            // load with id 7.
            WriteDevices("a.json", $"{{\n  \"token\": \"{T("above")}\",\n  \"account_id\": 0,\n  \"account_id\": 7,\n" +
                                   $"  \"token\": \"{T("second")}\",\n  \"account_id\": 9,\n  \"token\": \"{T("cut")}\", \"note\": \"x\"\n}}");
            // b.json has only a zero account id, so its token is expected to be dropped.
            WriteDevices("b.json", $"{{\n  \"account_id\": 0,\n  \"token\": \"{T("dropped")}\"\n}}");
            WriteSettings(1, 2, 1);

            var all = TestBotMain.LoadAllManyTokens();
            Assert.Equal(new[] { "above", "second", "cut" }, all.Select(Text));
            // The later id 9 does not replace 7 for any token of the file.
            Assert.All(all, d => Assert.Equal(7, d.AccountId));

            // With skip 1 and max 2, "above" is skipped first and the next two tokens are taken.
            var main = StartBots();
            Assert.Equal(new[] { "second", "cut" }, main.DevicesLoaded.Select(Text));
        }

        [Fact]
        public void EachStartWritesToTheNextResultFolder()
        {
            WriteSettings(0, 1, 1);
            StartBots();
            string first = TestCfg.PathResult;
            StartBots();
            string second = TestCfg.PathResult;

            // Result folders are named test_ followed by a number, which this parses.
            int Number(string path) => int.Parse(Path.GetFileName(path).Substring("test_".Length));
            Assert.Equal(Path.Combine(_folder, "result"), Path.GetDirectoryName(first));
            Assert.Equal(Number(first) + 1, Number(second));
            Assert.True(Directory.Exists(first) && Directory.Exists(second));
        }

        [Fact]
        public void BotDevicesPlayOnTheServerAndCountRefusedActionsUnderTheirStatus()
        {
            _server = new GameServerListener();
            _server.Start(0, 0);
            // Three tokens, bytes 1, 2 and 1 to 3, all under account id 3.
            string tokens = string.Join(",\n", Enumerable.Range(1, 3).Select(i => $"  \"token\": \"{Convert.ToBase64String(new byte[] { 1, 2, (byte)i })}\""));
            WriteDevices("devices.json", "{\n  \"account_id\": 3,\n" + tokens + "\n}");
            WriteSettings(0, 10, _server.Port);
            var main = StartBots();
            var devices = (List<TestBotDevice>)typeof(TestBotMain).GetField("_devices", Private).GetValue(main);
            // Sums one counter over every player of every device; a missing key counts as 0.
            long Total(string key) => devices.SelectMany(d => d.Players).Sum(p => p.Stats.Stats.GetValueOrDefault(key));

            Assert.True(Play.RunUntil(() => Total("TakeBetSuccess") > 0, 60));
            Assert.Equal(3, devices.Count);
            // Each device is expected to run three players.
            Assert.All(devices, d => Assert.Equal(3, d.Players.Count));
            Assert.Equal(0, Total("ErrorBalance"));

            // A cancel during the flight is refused with WrongState.
            var device = (TestBotDeviceRocket)devices[0];
            Assert.True(Play.RunUntil(() => device.State.GameState == PEventGameState.Flight, 30));
            var player = device.Players[0];
            player.CancelBet();
            // A refused cancel is counted under the action name, "Error" and the status name.
            Assert.True(Play.RunUntil(() => player.Stats.Stats.ContainsKey("CancelBetErrorWrongState"), 5));
            // Runs further frames before the panels are read.
            Play.Run(0.2f);

            string totals = Panel(main, "_playerStats");
            Assert.Contains("PlaceBetSuccess: ", totals);
            Assert.Contains("CancelBetErrorWrongState: 1", totals);
            // The ping line must be blue and start with a nonzero digit.
            Assert.Matches(new Regex(@"<color=blue>Ping: [1-9]"), totals);

            string report = Panel(main, "_gameResultStats");
            // Pulls the percentage after the given label; the invariant culture makes '.' the
            // decimal separator.
            double Rate(string name) => double.Parse(Regex.Match(report, name + @": ([\d.]+)%").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            Assert.True(Rate("Bet Take") > 0 && Rate("BET RTP") > 0);
            Assert.Contains("Flight", Panel(main, "_playerStates"));
            Assert.True(File.Exists(Path.Combine(TestCfg.PathResult, "devices.log")));
        }

        private static string Text(TestDeviceInfo device) => System.Text.Encoding.ASCII.GetString(Convert.FromHexString(device.Token));

        private void WriteDevices(string name, string text) => File.WriteAllText(Path.Combine(_folder, "devices", name), text);

        private void WriteSettings(int skip, int max, int port)
        {
            // Replaces the whole settings object and saves it, so earlier values never carry over.
            TestCfg.Settings = new TestSettings { SkipDevices = skip, MaxDevices = max, Port = port };
            TestCfg.SaveSettings();
        }

        /// <summary>Starts the TestBots scene afresh and runs its first frames.</summary>
        private static TestBotMain StartBots()
        {
            PlayerLoop.Start("TestBots");
            var go = new GameObject("TestBotMain");
            // Keeping the object inactive defers Awake until the panels are injected below.
            go.SetActive(false);
            var main = go.AddComponent<TestBotMain>();
            foreach (var field in new[] { "_mainData", "_playerStats", "_playerStates", "_gameResultStats", "_problemBets" })
                typeof(TestBotMain).GetField(field, Private).SetValue(main, new GameObject(field).AddComponent<TMP_Text>());
            go.SetActive(true);
            // Lets the first frames run so the component starts with the injected panels.
            Play.Run(0.1f);
            return main;
        }

        private static string Panel(TestBotMain main, string field) => ((TMP_Text)typeof(TestBotMain).GetField(field, Private).GetValue(main)).text;
    }
}
