/*
 * Static helpers for a rocket-style round game: random vectors for effects, a value curve that
 * grows with elapsed time, and conversion of server bet and bot messages into RoundBetInfo rows
 * for a bet list. ApplyInfo copies server game settings into a DynamicModel and then raises a
 * format refresh. The bet-row builders fill the Time field that SortBotsByWinState later orders
 * by.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using org.ElvoMex.Core.Model;
using SolreTec;
using ZalmeNo.Internal.Proto.Stellar;
using UnityEngine;
using Random = UnityEngine.Random;

namespace org.ElvoMex.Core.Games.Common
{
    public static class RocketUtils
    {
        public static Vector3 RandomVector(Vector3 min, Vector3 max)
        {
            return new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y), Random.Range(min.z, max.z));
        }

        public static Vector3 RandomVectorRate(Vector3 dir, Vector2 randomRates, bool invert = false)
        {
            return dir * Random.Range(randomRates.x, randomRates.y) * (invert? -1 : 1);
        }

        public static Vector3 GetVector3FromNum(float num)
        {
            return new Vector3(num, num, num);
        }
        
        /// <summary>
        /// Divides the time difference by 10,000,000 and squares it, so the sign of the difference
        /// does not matter; e.g. a difference of 20,000,000 with the default rate gives 100 + 0.05
        /// * 2 * 2 * 100 / 2 = 110.
        /// </summary>
        public static ulong InterpolateKF(long startTimeUTC, long cTimeUTC, double multiAccel = 0.05)
        {
            // Zero, negative or tiny rates fall back to the default 0.05.
            if (multiAccel < 0.0001)
            {
                multiAccel = 0.05;
            }

            var dur = (startTimeUTC - cTimeUTC) / 10000000f;
            var val = 100 + multiAccel * dur * dur * 100 / 2;
			
            // The cast drops the fractional part.
            return (ulong)val;
        }

        public static RoundBetInfo CreatePlayerBot(this PPilotBet bet)
        {
            var botInfo = new RoundBetInfo();
            botInfo.Name = Translation.Text.Get("app.game.player_num", bet.Place);
            botInfo.Bet = bet.Bet;
            botInfo.Win = bet.Win;
            // Unity's time since startup, in milliseconds.
            botInfo.Time = (long) (Time.time * 1000);
            botInfo.IsPlayer = true;
            botInfo.IsCurrentDevice = true;
            botInfo.Place = (int) bet.Place;

            return botInfo;
        }

        public static List<RoundBetInfo> SortBotsByWinState(this List<RoundBetInfo> bots)
        {
            // Null or empty input yields a fresh empty list, never null.
            if (bots == null || bots.Count == 0)
            {
                return new List<RoundBetInfo>();
            }

            // Ascending by Time, which for server bots is the win moment if any, else the creation
            // moment.
            return bots.OrderBy(bot => bot.Time).ToList();
        }

        public static void ApplyInfo(DynamicModel model, PPilotInfo info)
        {
            Log.Debug($"<color=yellow>Info</color> {info}");
            model.Set("BetDefault", info.DefaultBet);
            model.Set("BetArray", info.Bets.Select(i => (int) i).ToArray());
            model.Set("ValueFormat", info.ValueFormat);
            model.Set("Messages", info.Message.ToList());
            model.Set("RTP", info.StateName);

            if (info.LogoUrl != null)
            {
                // Spaces are stripped before the comparison below, so the stored URL is always
                // space-free.
                info.LogoUrl = info.LogoUrl.Replace(" ", "");
            }

            // The URL is written only when it changed, and logged only when non-empty.
            if (model.GetString("LogoUrl") != info.LogoUrl)
            {
                if (string.IsNullOrEmpty(info.LogoUrl) == false)
                {
                    Log.Info("<color=blue>Logo new Url</color> Logo:" + info.LogoUrl);
                }

                model.Set("LogoUrl", info.LogoUrl);
            }

            // Runs after every model field is set.
            Settings.Invoke("OnFormatRefresh");
        }

        public static string CreateOtherPlayerName(string playerName, int place, bool isBot, ulong id)
        {
            // Bots always get the translated generic name instead of the given name.
            var resultName = isBot? null : playerName;

            if (string.IsNullOrEmpty(resultName))
            {
                resultName = Translation.Text.Get("app.game.other_player_num");
            }

            // E.g. name "Pilot", id 7, place 3 gives "Pilot-7#3"; a place of zero or below adds no
            // "#" part.
            resultName += $"-{id}";

            if (place > 0)
            {
                resultName += $"#{place}";
            }

            return resultName;
        }

        public static RoundBetInfo ToRocketBetInfo(this PPilotBot bot, ulong currentDeviceId, string name)
        {
            var isCurrentDevice = currentDeviceId == GlobalModelFields.DeviceId;
            var botInfo = new RoundBetInfo();
            botInfo.Name = isCurrentDevice ? Translation.Text.Get("app.game.player_num", bot.Place) : CreateOtherPlayerName(name, (int)bot.Place, !bot.IsPlayer, bot.Id);
            botInfo.Win = bot.Win;
            botInfo.Bet = bot.Bet;
            botInfo.IsCurrentDevice = isCurrentDevice;
            botInfo.IsPlayer = bot.IsPlayer;
            // A WinAt of zero or below means no win, so the creation time is used.
            botInfo.Time = bot.WinAt > 0 ? bot.WinAt : bot.CreatedAt;
            botInfo.IsMobile = bot.ClientId == PClient.Mobile;
            return botInfo;
        }
        
    }
}
