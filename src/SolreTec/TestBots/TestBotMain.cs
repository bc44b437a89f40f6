/*
 * Runs a load test of many bot devices from a Unity scene and shows live statistics for them. At
 * start it loads settings, opens a freshly numbered result folder, and reads account ids and
 * tokens from JSON files, cutting that list by the configured skip and max counts. A loop
 * registered in the constructor creates and initialises one TestBotDeviceRocket per run until
 * every loaded entry is connected. The update callback advances each device and refreshes the
 * header panel. A second loop merges per-player stats, per-device stats and TCP stats across all
 * devices into the other panels. Devices are disposed on destroy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Google.Protobuf;
using log4net;
using org.ElvoMex.Core;
using org.ElvoMex.Core.Model;
using org.ElvoMex.Tools;
using org.ElvoMex.Tools.Internal;
using SolreTec.GameStats;
using ZalmeNo.Internal.Proto.Stellar;
using TMPro;
using UniRx;
using UnityEngine;
using Random = UnityEngine.Random;

namespace SolreTec.TestBots
{
    public class TestBotMain : MonoBehaviourTool
    {
	    [SerializeField] private TMP_Text _mainData;
	    [SerializeField] private TMP_Text _playerStats;
	    [SerializeField] private TMP_Text _playerStates;
	    [SerializeField] private TMP_Text _gameResultStats;
	    [SerializeField] private TMP_Text _problemBets;
	    /// <summary>
	    /// When set, the log4net configuration is reset at start.
	    /// </summary>
	    [SerializeField] private bool _disableLogs;
	    
	    /// <summary>
	    /// Grows by one device per ConnectNextDevice call; every stats pass walks this list.
	    /// </summary>
	    private List<TestBotDevice> _devices = new List<TestBotDevice>();
	    /// <summary>
	    /// Remembers every state name ever seen. A state keeps its row, with zero count, after all
	    /// players have left it.
	    /// </summary>
	    private Dictionary<string, StateStats> _allStates = new Dictionary<string, StateStats>();
	    private FastLogger _logger;

	    /// <summary>
	    /// Index of the next DevicesLoaded entry to connect. Each device also receives it as its
	    /// own index.
	    /// </summary>
	    private int _connectedIndex;
	    public List<TestDeviceInfo> DevicesLoaded;
	    
	    /// <summary>
	    /// Only registers callbacks with the base class. The two loops run with their own timing
	    /// arguments, independent of the per-frame update.
	    /// </summary>
	    public TestBotMain()
	    {
		    AddStart(StartThis);
		    AddUpdate(UpdateThis);
		    AddLoop(ConnectNextDevice, 0.03f, 1f);
		    AddLoop(UpdateStats, 0.1f, 2f);
		    AddDestroy(DestroyThis);
	    }

	    private void StartThis()
	    {
		    if (_disableLogs)
		    {
			    LogManager.ResetConfiguration();
		    }
		    
		    // The model and the settings are set up before InitResultFolder, because that method
		    // builds its path from TestCfg.Path.
		    Settings.Model = new SimpleModel();
		    
		    TestCfg.LoadSettings();

		    InitResultFolder();
		    
		    _logger = new FastLogger();

		    DevicesLoaded = new List<TestDeviceInfo>();
		    DevicesLoaded.AddRange(LoadAllManyTokens());
		    // Skip runs before Take. With 10 loaded entries, SkipDevices 2 and MaxDevices 5,
		    // entries 3 to 7 are kept.
		    DevicesLoaded = DevicesLoaded.Skip(TestCfg.Settings.SkipDevices).Take(TestCfg.Settings.MaxDevices).ToList();
		    
		    Debug.Log("START SUCCESS");
	    }

	    private void DestroyThis()
	    {
		    foreach (var d in _devices)
			    d.Dispose();
	    }

	    private void ConnectNextDevice()
	    {
		    // Once all entries are connected, the loop keeps firing but returns here at once.
		    if (_connectedIndex >= DevicesLoaded.Count)
		    {
			    return;
		    }
		    
		    var one = DevicesLoaded[_connectedIndex];
		    
		    // The token was stored as a key string by LoadAllManyTokens and is turned back into
		    // bytes for the device.
		    var device = new TestBotDeviceRocket(ByteString.CopyFrom(KeyGenUtils.StringToByteArray(one.Token)), _connectedIndex, one.AccountId, _logger);
		    device.Init();
		    _devices.Add(device);
		    
		    _connectedIndex++;
	    }
	    
	    /// <summary>
	    /// Scans each file line by line instead of parsing JSON, so each "account_id" and "token"
	    /// property must sit on its own line. A missing devices folder gives an empty list.
	    /// </summary>
	    public static List<TestDeviceInfo> LoadAllManyTokens()
	    {
		    var folder = System.IO.Path.Combine(TestCfg.Path, "devices");
		    var ret = new List<TestDeviceInfo>();
		    if (!Directory.Exists(folder))
			    return ret;

		    var files = Directory.GetFiles(folder, "*.json");
		    foreach (var f in files)
		    {
			    // Zero means no id found yet, so only the first parsable account_id line in a file
			    // counts.
			    int accountId = 0;
			    var tokenList = new List<string>();

			    foreach (string line in File.ReadAllLines(f))
			    {
				    string trimmed = line.Trim();

				    if (accountId == 0 && trimmed.StartsWith("\"account_id\""))
				    {
					    // For the line "account_id": 42, the split on ':' gives " 42,". Trimming
					    // the spaces and the trailing comma leaves 42.
					    var parts = trimmed.Split(':');
					    if (parts.Length > 1 && 
					        int.TryParse(parts[1].Trim().TrimEnd(','), out int id))
					    {
						    accountId = id;
					    }
				    }
				    else if (trimmed.StartsWith("\"token\""))
				    {
					    // Takes the first quoted string after the first colon. For "token":
					    // "abc==", the result is abc==.
					    int firstQuote = trimmed.IndexOf('"', trimmed.IndexOf(':') + 1);
					    int secondQuote = trimmed.IndexOf('"', firstQuote + 1);
					    if (firstQuote >= 0 && secondQuote > firstQuote)
					    {
						    tokenList.Add(trimmed.Substring(firstQuote + 1, secondQuote - firstQuote - 1));
					    }
				    }
			    }

			    // Tokens are paired only after the whole file is read, so tokens listed before the
			    // account id still count. Every token in a file shares that file's single account
			    // id. A file with no positive id adds nothing.
			    foreach (var token in tokenList)
			    {
				    if (accountId > 0 && !string.IsNullOrEmpty(token))
				    {
					    ret.Add(new TestDeviceInfo
					    {
						    AccountId = accountId, 
						    Token = KeyGenUtils.ToKeyString(ByteString.FromBase64(token))
					    });
				    }
			    }
		    }

		    return ret;
	    }
	    
	    /// <summary>
	    /// The counter persists in PlayerPrefs across runs, so each run writes to a new test_N
	    /// folder; the first run gets test_1.
	    /// </summary>
	    private void InitResultFolder()
	    {
		    int enableCount = 1;
		    if (PlayerPrefs.HasKey("TestEnableCount"))
		    {
			    enableCount = PlayerPrefs.GetInt("TestEnableCount") + 1;
		    }
		    PlayerPrefs.SetInt("TestEnableCount", enableCount);
		    
		    TestCfg.PathResult = System.IO.Path.Combine(TestCfg.Path, "result", $"test_{enableCount}");
		    if (!Directory.Exists(TestCfg.PathResult))
		    {
			    Directory.CreateDirectory(TestCfg.PathResult);
		    }
	    }

	    private void UpdateThis()
	    {
		    // Each device gets the frame's delta time. The header is then rebuilt from the
		    // devices' current counts.
		    var dt = UnityEngine.Time.deltaTime;
		    foreach (var d in _devices)
				d.UpdateThis(dt);
		    
		    UpdateMainInfo();
	    }

	    private void UpdateMainInfo()
	    {
		    // Elapsed scene time is shown as hours, minutes, seconds and ten-thousandths; 3725.5 s
		    // shows as 01:02:05.5000.
		    _mainData.text = $"{TimeSpan.FromSeconds(UnityEngine.Time.time):hh\\:mm\\:ss\\.ffff}" +
			    $"\nDevices:{_devices.Count:N0}/{DevicesLoaded.Count:N0}" +
			    $"\nPlayers:{_devices.Sum(d => d.Players.Count):N0}" +
			    $"\nReconnects:{_devices.Sum(d => d.ReconnectCount)}";
	    }

	    private void UpdateStats()
	    {
		    // CalculateDeviceStats writes the _problemBets panel itself. Only the player stats
		    // feed the two panels below.
		    var stats = CalculateStats();
		    CalculateDeviceStats();
		    _playerStats.text = TotalStatsToString(stats);
		    _gameResultStats.text = GetResultReport(stats);
		    UpdatePlayerStates();
	    }

	    private void UpdatePlayerStates()
	    {
		    _playerStates.text = CollectCurrentStateStats();
	    }

	    /// <summary>
	    /// Sums every player stat by key, with two exceptions. Ping keys other than PingMax become
	    /// an average over the players reporting a positive value. PingMax keys become the maximum.
	    /// With Ping values 100, 0 and 50, the total is 150 and the count is 2, giving 75 by
	    /// integer division.
	    /// </summary>
	    private Dictionary<string, long> CalculateStats()
	    {
		    var ret = new Dictionary<string, long>();
		    var total = new Dictionary<string, long>();
		    var countPing = new Dictionary<string, long>();
		    var maxPing = new Dictionary<string, long>();
		    foreach (var d in _devices)
		    {
			    foreach (var p in d.Players)
			    {
				    // A player without stats is logged and skipped, so it adds nothing to any key.
				    if (p.Stats == null)
				    {
					    Debug.LogError("Stats is NULL");
					    continue;
				    }
				    foreach (var s in p.Stats.Stats)
				    {
					    if (total.ContainsKey(s.Key))
					    {
						    total[s.Key] += s.Value;
					    }
					    else
					    {
						    total[s.Key] = s.Value;
					    }

					    // A zero ping value is still added to the total but is not counted, so it
					    // does not lower the average.
					    if (s.Key.Contains("Ping") && s.Value > 0)
					    {
						    if (s.Key.Contains("PingMax"))
						    {
							    if (maxPing.TryGetValue(s.Key, out var max))
							    {
								    maxPing[s.Key] = Math.Max(max, s.Value);
							    }
							    else
							    {
								    maxPing[s.Key] = s.Value;
							    }
						    }
						    else
						    {
							    if (countPing.ContainsKey(s.Key))
							    {
								    countPing[s.Key] += 1;
							    }
							    else
							    {
								    countPing[s.Key] = 1;
							    }
						    }
					    }
				    }
			    }
		    }

		    foreach (var kvp in total)
		    {
			    ret[kvp.Key] = kvp.Value;
		    }
		    
		    foreach (var kvp in countPing)
		    {
			    // Every key in countPing was also added to total, so the lookup in ret always
			    // finds it.
			    ret[kvp.Key] = ret[kvp.Key] / kvp.Value;
		    }
		    
		    // Replaces the summed PingMax values with the largest single value.
		    foreach (var kvp in maxPing)
		    {
			    ret[kvp.Key] = kvp.Value;
		    }

		    return ret;
	    }
	    
	    
	    /// <summary>
	    /// Sums device-level stats by key across all devices and lists them in ordinal key order.
	    /// The TCP summary is then appended to the same text.
	    /// </summary>
	    private Dictionary<string, long> CalculateDeviceStats()
	    {
		    var ret = new Dictionary<string, long>();
		    StringBuilder sb = new StringBuilder();
		    foreach (var d in _devices)
		    {
			    foreach (var s in d.DeviceStats.Stats)
			    {
				    if (ret.ContainsKey(s.Key))
				    {
					    ret[s.Key] += s.Value;
				    }
				    else
				    {
					    ret[s.Key] = s.Value;
				    }
			    }
		    }

		    foreach (var s in ret.OrderBy(k => k.Key, StringComparer.Ordinal))
		    {
			    sb.AppendLine($"{s.Key}: {s.Value:N0}");
		    }
		    
		    InsertTcpStats(sb);
		    
		    _problemBets.text = sb.ToString();
		    return ret;
	    }
	    
	    /// <summary>
	    /// Derives bet percentages from the merged stats; each one is 0 when its denominator is not
	    /// positive. With PlaceBetSuccess 200, CancelBetSuccess 20 and TakeBetSuccess 90, Bet
	    /// Cancel is 10.00%. Bet Take is 90 / (200 - 20) = 50.00%, since cancelled bets are removed
	    /// from the base.
	    /// </summary>
	    string GetResultReport(Dictionary<string, long> stats)
	    {
		    static long Get(Dictionary<string, long> d, string key) => d.GetValueOrDefault(key, 0);

		    // 1. Bet Cancel
		    long placeBetSuccess = Get(stats, "PlaceBetSuccess");
		    long cancelBetSuccess = Get(stats, "CancelBetSuccess");
		    double betCancel = placeBetSuccess > 0 
			    ? (double)cancelBetSuccess / placeBetSuccess * 100.0 
			    : 0.0;

		    // 2. Bet Take
		    long takeBetSuccess = Get(stats, "TakeBetSuccess");
		    long denomBetTake = placeBetSuccess - cancelBetSuccess;
		    double betTake = denomBetTake > 0 
			    ? (double)takeBetSuccess / denomBetTake * 100.0 
			    : 0.0;

		    // 3. BET RTP
		    long placeBetSum = Get(stats, "PlaceBetSum");
		    long takeBetWin = Get(stats, "TakeBetWin");
		    // Return relative to the amount staked: a TakeBetWin of 950 on a PlaceBetSum of 1000
		    // gives 95.00%.
		    double betRTP = placeBetSum > 0 
			    ? (double)takeBetWin / placeBetSum * 100.0 
			    : 0.0;

		    // 4. Total RTP
		    long eventJackpotSum = Get(stats, "EventJackpotSum");
		    long eventJackpotGlobalSum = Get(stats, "EventJackpotGlobalSum");
		    // Adds both jackpot sums to the bet winnings, so this figure is never below BET RTP
		    // when the sums are non-negative.
		    double totalReward = takeBetWin + eventJackpotSum + eventJackpotGlobalSum;
		    double rtpWithJP = placeBetSum > 0 
			    ? totalReward / placeBetSum * 100.0 
			    : 0.0;

		    // 5. Bet Lucky
		    long placeBetLucky = Get(stats, "PlaceBetLucky");
		    double betLucky = placeBetSuccess > 0 
			    ? (double)placeBetLucky / placeBetSuccess * 100.0 
			    : 0.0;

		    var ret = new StringBuilder();
		    ret.Append("Bet Lucky: ").AppendFormat("{0:F2}%", betLucky).AppendLine();
		    ret.Append("Bet Take: ").AppendFormat("{0:F2}%", betTake).AppendLine();
		    ret.Append("Bet Cancel: ").AppendFormat("{0:F2}%", betCancel).AppendLine();
		    ret.Append("BET RTP: ").AppendFormat("{0:F2}%", betRTP).AppendLine();
		    ret.Append("RTP with JP: ").AppendFormat("{0:F2}%", rtpWithJP).AppendLine();
		    return ret.ToString();
	    }
	    
	    /// <summary>
	    /// Colours rows with TextMeshPro rich-text tags. The checks run in order, so a key matching
	    /// several rules takes the first colour: ErrorBalance yellow, listed keys red, Lucky green,
	    /// Ping blue.
	    /// </summary>
	    private string TotalStatsToString(Dictionary<string, long> stats)
	    {
		    var ret = new StringBuilder();
		    foreach (var s in stats.OrderBy(k => k.Key, StringComparer.Ordinal))
		    {
			    if (s.Key.Contains("ErrorBalance"))
			    {
				    ret.AppendLine($"<color=yellow>{s.Key}: {s.Value:N0}</color>");
			    }
			    else if (_highlightKeysRed.Contains(s.Key))
			    {
				    ret.AppendLine($"<color=red>{s.Key}: {s.Value:N0}</color>");
			    }
			    else if (s.Key.Contains("Lucky"))
			    {
				    ret.AppendLine($"<color=green>{s.Key}: {s.Value:N0}</color>");
			    }
			    else if (s.Key.Contains("Ping"))
			    {
				    ret.AppendLine($"<color=blue>{s.Key}: {s.Value:N0}</color>");
			    }
			    else
			    {
				    ret.AppendLine($"{s.Key}: {s.Value:N0}");
			    }
		    }
		    return ret.ToString();
	    }
	    
	    /// <summary>
	    /// Exact key names, unlike the substring checks used for the other colours.
	    /// </summary>
	    private readonly HashSet<string> _highlightKeysRed = new()
	    {
		    "PlaceBetErrorWrongBetState",
		    "CancelBetErrorWrongBetState",
		    "TakeBetErrorWrongBetState",
		    "PlaceBetGameClientNotConnected",
		    "CancelBetGameClientNotConnected",
		    "TakeBetGameClientNotConnected",
	    };
	    
	    
	    /// <summary>
	    /// Accumulates how many players are in one state, along with the total and longest time
	    /// spent there. Average divides ticks as integers and is zero when the count is zero.
	    /// </summary>
	    class StateStats
	    {
		    public int Count;
		    public TimeSpan Max;
		    public TimeSpan Total;
		    public TimeSpan Average => Count > 0 ? TimeSpan.FromTicks(Total.Ticks / Count) : TimeSpan.Zero;
		    public void Reset()
		    {
			    Count = 0;
			    Max = TimeSpan.Zero;
			    Total = TimeSpan.Zero;
		    }
	    }

	    private void InsertTcpStats(StringBuilder sb)
	    {
		    // Devices without TCP stats are left out, so averages are taken only over devices that
		    // have them.
		    var lstTcp = _devices.Select(d => d.TcpStats).Where(s => s != null).ToList();
		    int countStats = lstTcp.Count;
		    // LINQ Average and Max throw on an empty sequence, so nothing is written when no
		    // device has TCP stats.
		    if (countStats == 0)
			    return;

		    int transportConnected = lstTcp.Sum(s => s.TransportConnected);
		    int transportDisconnected = lstTcp.Sum(s => s.TransportDisconnected);

		    double pingAvgResponse = lstTcp.Average(s => s.PingResponse.AveragePing);
		    double pingCompleteAvg = lstTcp.Average(s => s.PingComplete.AveragePing);
		    double pingAvgMaxResponse = lstTcp.Average(s => s.PingResponse.MaxPing);
		    double pingAvgMaxComplete = lstTcp.Average(s => s.PingComplete.MaxPing);
		    int pingMaxResponse = lstTcp.Max(s => s.PingResponse.MaxPing);
		    int pingMaxComplete = lstTcp.Max(s => s.PingComplete.MaxPing);

		    // Per-device averages are averaged again and rounded to whole bytes.
		    int requestSizeAvg = (int)Math.Round(lstTcp.Average(s => s.RequestSizeHandler.AverageSize));
		    int requestSizeMax = lstTcp.Max(s => s.RequestSizeHandler.MaxSize);
		    int responseSizeAvg = (int)Math.Round(lstTcp.Average(s => s.ResponseSizeHandler.AverageSize));
		    int responseSizeMax = lstTcp.Max(s => s.ResponseSizeHandler.MaxSize);
				// без TransactionRequest
		    int responseSizeNoTrxAvg = (int)Math.Round(lstTcp.Average(s => s.ResponseSizeNoTrxHandler.AverageSize));
		    int responseSizeNoTrxMax = lstTcp.Max(s => s.ResponseSizeNoTrxHandler.MaxSize);

		    long sentBytes = lstTcp.Sum(s => s.SentTraffic.Bytes);
		    long recvBytes = lstTcp.Sum(s => s.ReceivedTraffic.Bytes);
		    double sentRate = lstTcp.Sum(s => s.SentTraffic.BytesPerSecond);
		    double recvRate = lstTcp.Sum(s => s.ReceivedTraffic.BytesPerSecond);
		    long sentTotal = lstTcp.Sum(s => s.SentTraffic.TotalBytes);
		    long recvTotal = lstTcp.Sum(s => s.ReceivedTraffic.TotalBytes);

		    sb.Append("TransportConnected: ").Append(transportConnected.ToString("N0")).AppendLine();
		    sb.Append("TransportDisconnected: ").Append(transportDisconnected.ToString("N0")).AppendLine();
		    sb.Append("PingResponse: ").Append(pingAvgResponse.ToString("N0")).AppendLine();
		    sb.Append("PingComplete: ").Append(pingCompleteAvg.ToString("N0")).AppendLine();
		    sb.Append("PingResponseMaxAvg: ").Append(pingAvgMaxResponse.ToString("N0")).AppendLine();
		    sb.Append("PingCompleteMaxAvg: ").Append(pingAvgMaxComplete.ToString("N0")).AppendLine();
		    sb.Append("PingResponseMax: ").Append(pingMaxResponse.ToString("N0")).AppendLine();
		    sb.Append("PingCompleteMax: ").Append(pingMaxComplete.ToString("N0")).AppendLine();
		    sb.Append("RequestSizeAverage: ").Append(requestSizeAvg.ToString("N0")).AppendLine();
		    sb.Append("RequestSizeMax: ").Append(requestSizeMax.ToString("N0")).AppendLine();
		    sb.Append("ResponseSizeAverage: ").Append(responseSizeAvg.ToString("N0")).AppendLine();
		    sb.Append("ResponseSizeMax: ").Append(responseSizeMax.ToString("N0")).AppendLine();
				// NoTrx метрики
		    sb.Append("ResponseNoTrxSizeAverage: ").Append(responseSizeNoTrxAvg.ToString("N0")).AppendLine();
		    sb.Append("ResponseNoTrxSizeMax: ").Append(responseSizeNoTrxMax.ToString("N0")).AppendLine();

		    // Середні значення по пристроях
		    sb.Append("AVG Sent 30s: ").Append((sentBytes / countStats).ToString("N0")).AppendLine();
		    sb.Append("AVG Sent window/s.: ").Append((sentRate / countStats).ToString("N0")).AppendLine();
		    sb.Append("AVG Sent total: ").Append((sentTotal / countStats).ToString("N0")).AppendLine();
		    sb.Append("AVG Received 30s: ").Append((recvBytes / countStats).ToString("N0")).AppendLine();
		    sb.Append("AVG Received window/s.: ").Append((recvRate / countStats).ToString("N0")).AppendLine();
		    sb.Append("AVG Received total: ").Append((recvTotal / countStats).ToString("N0")).AppendLine();

		    // Загальні сумарні значення по всіх пристроях
		    sb.Append("TOTAL Sent 30s: ").Append(sentBytes.ToString("N0")).AppendLine();
		    sb.Append("TOTAL Sent window/s.: ").Append(sentRate.ToString("N0")).AppendLine();
		    sb.Append("TOTAL Sent total: ").Append(sentTotal.ToString("N0")).AppendLine();
		    sb.Append("TOTAL Received 30s: ").Append(recvBytes.ToString("N0")).AppendLine();
		    sb.Append("TOTAL Received window/s.: ").Append(recvRate.ToString("N0")).AppendLine();
		    sb.Append("TOTAL Received total: ").Append(recvTotal.ToString("N0")).AppendLine();
	    }
	    
	    /// <summary>
	    /// For each player with a "CurrentState" timed stat, measures the time since its start
	    /// against DateTime.UtcNow. These durations are grouped by the state's NameAction. The text
	    /// lists every state in _allStates, so states with no current players show zero rows.
	    /// </summary>
	    private string CollectCurrentStateStats()
	    {
		    var currentStats = new Dictionary<string, StateStats>();
		    var sb = new StringBuilder();
		    foreach (var d in _devices)
		    {
			    foreach (var p in d.Players)
			    {
				    if (p.Stats == null || !p.Stats.TimedStats.TryGetValue("CurrentState", out var ms))
					    continue;
				    
				    var duration = DateTime.UtcNow - ms.TimeStart;
				    // Creates the entry on first sight of a state, so later players in the same
				    // state add to the same counts.
				    if (!currentStats.TryGetValue(ms.NameAction, out var entry))
				    {
					    entry = new StateStats();
					    currentStats[ms.NameAction] = entry;
				    }
				    entry.Count++;
				    entry.Total += duration;
				    if (duration > entry.Max)
					    entry.Max = duration;
			    }
		    }

		    // Add missing states to _allStates
		    foreach (var key in currentStats.Keys)
			    _allStates.TryAdd(key, new StateStats());

		    // Output combined stats
		    foreach (var kv in _allStates)
		    {
			    if (currentStats.TryGetValue(kv.Key, out var cs))
			    {
				    // The state name is left-aligned in 10 characters and the count in 4.
				    // Durations show minutes, seconds and hundredths.
				    sb.AppendLine($"{kv.Key,-10} {cs.Count,-4} max={cs.Max:mm\\:ss\\.ff}, avg={cs.Average:mm\\:ss\\.ff}");
			    }
			    else
			    {
				    sb.AppendLine($"{kv.Key,-10} {0,-4} max=00:00.00, avg=00:00.00");
			    }
		    }
		    return sb.ToString();
	    }
	    
	    /// <summary>
	    /// Writes the current TestCfg settings through TestCfg.SaveSettings.
	    /// </summary>
	    private void CreateSettingFile()
	    {
		    TestCfg.SaveSettings();
	    }
    }
}
