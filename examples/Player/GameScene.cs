/*
 * Builds the game scene in code: five objects are created inactive, given their components, and
 * have serialized fields filled through MainClass.SetField, then all are activated together so
 * each Awake runs with its fields set. The returned callback is a per-frame tick that does nothing
 * here.
 */
using System;
using SolreTec.Common;
using SolreTec.Common.Internal.Client;
using SolreTec.Common.Tools;
using SolreTec.RocketGame.InternalRocket;
using UnityEngine;

namespace Player
{
    /// <summary>The game scene as the editor saved it: the objects and their serialized fields.</summary>
    public static class GameScene
    {
        public static Action<float> Build(bool local)
        {
            var client = NewObject("GameClient");
            var gameClient = client.AddComponent<GameClient>();
            // GameClient copies this into the LocalServerEnable setting in Awake, which decides
            // whether demo play runs in-process or server addresses are pinged.
            MainClass.SetField(gameClient, "_enableDebugLogicServer", local);

            var main = NewObject("RocketGameMain");
            main.AddComponent<RocketGameMain>();

            var logger = NewObject("ClientGameLogger");
            logger.AddComponent<ClientGameLogger>();

            var bgSound = NewObject("BgSound");
            MainClass.SetField(bgSound.AddComponent<BgSound>(), "_bgAudioSource", bgSound.AddComponent<AudioSource>());

            var wakeuper = NewObject("BgSoundWakeuper");
            MainClass.SetField(wakeuper.AddComponent<BgSoundWakeuper>(), "_bgAudioSource", wakeuper.AddComponent<AudioSource>());

            // Awake runs on activation, after the fields are filled, as on a scene load.
            foreach (var go in new[] { client, main, logger, bgSound, wakeuper })
                go.SetActive(true);

            return _ => { };
        }

        private static GameObject NewObject(string name)
        {
            var go = new GameObject(name);
            // Deactivated at once so no Awake runs until Build activates the object.
            go.SetActive(false);
            return go;
        }
    }
}
