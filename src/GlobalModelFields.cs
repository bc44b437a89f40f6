/*
 * Each property is a typed view over one entry of Settings.GlobalModel, keyed by the property's
 * own name through nameof. Every reader and writer of a property therefore shares that one entry,
 * and renaming a property changes the key it reads and writes.
 */
using Google.Protobuf;
using org.ElvoMex.Core;
using SolreTec.Common.Internal.Client;

/// <summary>App-wide values, kept in Settings.GlobalModel.</summary>
public static class GlobalModelFields
{
    public static IGameClientMainRequester MainGameClient
    {
        // RocketGameMain reads this client at start, so it has to be set before that scene starts.
        get => Settings.GlobalModel.Get<IGameClientMainRequester>(nameof(MainGameClient));
        set => Settings.GlobalModel.Set(nameof(MainGameClient), value);
    }

    public static ByteString Token
    {
        get => Settings.GlobalModel.Get<ByteString>(nameof(Token));
        set => Settings.GlobalModel.Set(nameof(Token), value);
    }

    public static ulong DeviceId
    {
        get => Settings.GlobalModel.Get<ulong>(nameof(DeviceId));
        set => Settings.GlobalModel.Set(nameof(DeviceId), value);
    }

    public static bool DisconnectMetric
    {
        get => Settings.GlobalModel.GetBool(nameof(DisconnectMetric));
        set => Settings.GlobalModel.Set(nameof(DisconnectMetric), value);
    }
}
