using System;
using System.Linq;
using SolreTec.TestBots;
using TMPro;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// The TestBots scene as the editor saved it: TestBotMain with its five text panels. The
    /// console is the screen: the panels are printed every few seconds.
    /// </summary>
    public static class TestBotsScene
    {
        private const float PrintInterval = 5;
        private static readonly string[] Panels = { "_mainData", "_playerStats", "_gameResultStats", "_problemBets", "_playerStates" };

        public static Action<float> Build()
        {
            var main = new GameObject("TestBotMain");
            // Inactive while the serialized fields are filled, so Awake sees them.
            main.SetActive(false);
            var bots = main.AddComponent<TestBotMain>();
            var texts = Panels.Select(field =>
            {
                var text = new GameObject(field.TrimStart('_')).AddComponent<TMP_Text>();
                MainClass.SetField(bots, field, text);
                return text;
            }).ToArray();
            MainClass.SetField(bots, "_disableLogs", true);
            main.SetActive(true);

            float next = PrintInterval;
            return time =>
            {
                if (time < next)
                    return;
                next = time + PrintInterval;
                foreach (var text in texts)
                    Console.WriteLine($"----- {text.gameObject.name}\n{text.text}");
                Console.WriteLine();
            };
        }
    }
}
