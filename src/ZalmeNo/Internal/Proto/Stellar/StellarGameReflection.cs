#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalmeNo.Internal.Proto.Stellar {

  /// <summary>Holder for reflection information generated from Stellar_game.proto</summary>
  public static class StellarGameReflection {
    #region Descriptor
    /// <summary>File descriptor for Stellar_game.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The first read of this getter, or any other first use of the class, runs the static
      // constructor, so callers never see a partly built descriptor. The CLR runs that constructor
      // once per application domain. Other threads that touch the class at the same time wait for
      // it to finish, so all first readers get the same instance without extra locking here.
      get { return descriptor; }
    }
    /// <summary>
    /// Written once, as the last step of the static constructor. If decoding or building throws,
    /// the type initializer fails. Every later access to this class then throws
    /// TypeInitializationException, so a failed build is never seen as a null descriptor.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The steps run in a fixed order. First the embedded bytes are decoded. Then, while the
    /// dependency array is built, each imported class's Descriptor property is read, which runs
    /// that class's own static constructor. So every imported schema is fully built before this one
    /// is linked against it, and a failure in any import makes this initializer fail too.
    /// </summary>
    static StellarGameReflection() {
      // The base64 text is split into concatenated chunks only to keep source lines short; the
      // joined string is decoded in one call. Convert.FromBase64String throws FormatException on
      // malformed text, and that would surface as a failed type initialization. The decoded bytes
      // describe the schema itself, not message data. They must stay consistent with the type
      // table passed below, so hand edits to one without the other break the binding.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChJTdGVsbGFyX2dhbWUucHJvdG8SF2NvbS5TdGVsbGFyQXBwcy5TdGVsbGFy",
            "GhRTdGVsbGFyX2NvbW1vbi5wcm90bxoTU3RlbGxhcl9kdW1teS5wcm90bxoT",
            "U3RlbGxhcl9waWxvdC5wcm90bxoSU3RlbGxhcl9oaWxvLnByb3RvGhlTdGVs",
            "bGFyX2ZydWl0X3Nsb3RzLnByb3RvGhRTdGVsbGFyX2RvdWJsZS5wcm90bxoV",
            "U3RlbGxhcl9iYWxsb29uLnByb3RvGhJTdGVsbGFyX2Zyb2cucHJvdG8aE1N0",
            "ZWxsYXJfdG93ZXIucHJvdG8aGVN0ZWxsYXJfcGlsb3Rfc3BsaXQucHJvdG8a",
            "FFN0ZWxsYXJfZXZlbnRzLnByb3RvGiFTdGVsbGFyX2luc3RhbnRfZnJ1aXRf",
            "c2xvdHMucHJvdG8aFFN0ZWxsYXJfcGxpbmtvLnByb3RvGhdTdGVsbGFyX2Js",
            "YWNramFjay5wcm90bxoWU3RlbGxhcl9mb290YmFsbC5wcm90bxoTU3RlbGxh",
            "cl9waWdneS5wcm90byLxCwoOUENsaWVudFJlcXVlc3QSDQoFdG9rZW4YASAB",
            "KAwSEQoJZGV2aWNlX2lkGAIgASgEEhAKCHBsYWNlX2lkGAMgASgNEjAKBm1v",
            "ZHVsZRgEIAEoDjIgLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBNb2R1bGUS",
            "CwoDdHJ4GAUgASgMEjgKCmNvbm5lY3Rpb24YCiABKAsyJC5jb20uU3RlbGxh",
            "ckFwcHMuU3RlbGxhci5QQ29ubmVjdGlvbhI5CgVkdW1teRgUIAEoCzIqLmNv",
            "bS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBEdW1teUdhbWVSZXF1ZXN0EjkKBXBp",
            "bG90GBUgASgLMiouY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBpbG90R2Ft",
            "ZVJlcXVlc3QSNwoEaGlsbxgWIAEoCzIpLmNvbS5TdGVsbGFyQXBwcy5TdGVs",
            "bGFyLlBIaUxvR2FtZVJlcXVlc3QSQwoLZnJ1aXRfc2xvdHMYFyABKAsyLi5j",
            "b20uU3RlbGxhckFwcHMuU3RlbGxhci5QRnJ1aXRTbG90R2FtZVJlcXVlc3QS",
            "OwoGZG91YmxlGBggASgLMisuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUERv",
            "dWJsZUdhbWVSZXF1ZXN0Ej0KB2JhbGxvb24YGSABKAsyLC5jb20uU3RlbGxh",
            "ckFwcHMuU3RlbGxhci5QQmFsbG9vbkdhbWVSZXF1ZXN0EjcKBGZyb2cYGiAB",
            "KAsyKS5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QRnJvZ0dhbWVSZXF1ZXN0",
            "EjkKBXRvd2VyGBsgASgLMiouY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFRv",
            "d2VyR2FtZVJlcXVlc3QSRAoLc3BsaXRfcGlsb3QYHCABKAsyLy5jb20uU3Rl",
            "bGxhckFwcHMuU3RlbGxhci5QU3BsaXRQaWxvdEdhbWVSZXF1ZXN0ElEKEmlu",
            "c3RhbnRfZnJ1aXRfc2xvdBgdIAEoCzI1LmNvbS5TdGVsbGFyQXBwcy5TdGVs",
            "bGFyLlBJbnN0YW50RnJ1aXRTbG90R2FtZVJlcXVlc3QSOwoGcGxpbmtvGCIg",
            "ASgLMisuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBsaW5rb0dhbWVSZXF1",
            "ZXN0EkEKCWJsYWNramFjaxgjIAEoCzIuLmNvbS5TdGVsbGFyQXBwcy5TdGVs",
            "bGFyLlBCbGFja0phY2tHYW1lUmVxdWVzdBI/Cghmb290YmFsbBgkIAEoCzIt",
            "LmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBGb290YmFsbEdhbWVSZXF1ZXN0",
            "EjkKBXBpZ2d5GCYgASgLMiouY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBp",
            "Z2d5R2FtZVJlcXVlc3QSPQoNcGxheWVyc19jb3VudBgeIAEoCzImLmNvbS5T",
            "dGVsbGFyQXBwcy5TdGVsbGFyLlBQbGF5ZXJzQ291bnQSLAoEYXV0aBgfIAEo",
            "CzIeLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBBdXRoEiwKBHBpbmcYICAB",
            "KAsyHi5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGluZxIwCgNvdHAYISAB",
            "KAsyIy5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QTW9iaWxlT1RQEi4KBWxv",
            "YmJ5GCUgASgLMh8uY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUExvYmJ5EjQK",
            "BW5hbWVzGCcgASgLMiUuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUERldmlj",
            "ZU5hbWVzEkUKEWNvbm5lY3Rpb25fcmVwb3J0GCggASgLMiouY29tLlN0ZWxs",
            "YXJBcHBzLlN0ZWxsYXIuUENvbm5lY3Rpb25SZXBvcnQSEAoIcmVmZXJyZXIY",
            "MiABKAMSFwoPdGVjaG5pY2FsX3dvcmtzGDMgASgIEhQKDHNraXBfZm9ybWF0",
            "cxhkIAEoCCLWCwoPUENsaWVudFJlc3BvbnNlEg0KBXRva2VuGAEgASgMEhEK",
            "CWRldmljZV9pZBgCIAEoBBIQCghwbGFjZV9pZBgDIAEoDRIwCgZtb2R1bGUY",
            "BCABKA4yIC5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QTW9kdWxlEgsKA3Ry",
            "eBgFIAEoDBIwCgZzdGF0dXMYBiABKA4yIC5jb20uU3RlbGxhckFwcHMuU3Rl",
            "bGxhci5QU3RhdHVzEhoKEnN0YXR1c19kZXNjcmlwdGlvbhgHIAEoCRI4Cgpj",
            "b25uZWN0aW9uGAogASgLMiQuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUENv",
            "bm5lY3Rpb24SOgoFZHVtbXkYFCABKAsyKy5jb20uU3RlbGxhckFwcHMuU3Rl",
            "bGxhci5QRHVtbXlHYW1lUmVzcG9uc2USOgoFcGlsb3QYFSABKAsyKy5jb20u",
            "U3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RHYW1lUmVzcG9uc2USOAoEaGls",
            "bxgWIAEoCzIqLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBIaUxvR2FtZVJl",
            "c3BvbnNlEkQKC2ZydWl0X3Nsb3RzGBkgASgLMi8uY29tLlN0ZWxsYXJBcHBz",
            "LlN0ZWxsYXIuUEZydWl0U2xvdEdhbWVSZXNwb25zZRI8CgZkb3VibGUYGiAB",
            "KAsyLC5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QRG91YmxlR2FtZVJlc3Bv",
            "bnNlEj4KB2JhbGxvb24YGyABKAsyLS5jb20uU3RlbGxhckFwcHMuU3RlbGxh",
            "ci5QQmFsbG9vbkdhbWVSZXNwb25zZRI4CgRmcm9nGBwgASgLMiouY29tLlN0",
            "ZWxsYXJBcHBzLlN0ZWxsYXIuUEZyb2dHYW1lUmVzcG9uc2USOgoFdG93ZXIY",
            "HSABKAsyKy5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QVG93ZXJHYW1lUmVz",
            "cG9uc2USRQoLc3BsaXRfcGlsb3QYHiABKAsyMC5jb20uU3RlbGxhckFwcHMu",
            "U3RlbGxhci5QU3BsaXRQaWxvdEdhbWVSZXNwb25zZRJSChJpbnN0YW50X2Zy",
            "dWl0X3Nsb3QYHyABKAsyNi5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QSW5z",
            "dGFudEZydWl0U2xvdEdhbWVSZXNwb25zZRI8CgZwbGlua28YISABKAsyLC5j",
            "b20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGxpbmtvR2FtZVJlc3BvbnNlEkIK",
            "CWJsYWNramFjaxgiIAEoCzIvLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBC",
            "bGFja0phY2tHYW1lUmVzcG9uc2USQAoIZm9vdGJhbGwYJCABKAsyLi5jb20u",
            "U3RlbGxhckFwcHMuU3RlbGxhci5QRm9vdGJhbGxHYW1lUmVzcG9uc2USOgoF",
            "cGlnZ3kYJSABKAsyKy5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGlnZ3lH",
            "YW1lUmVzcG9uc2USMwoIYmFsYW5jZXMYFyADKAsyIS5jb20uU3RlbGxhckFw",
            "cHMuU3RlbGxhci5QQmFsYW5jZRIwCgZkZXZpY2UYGCABKAsyIC5jb20uU3Rl",
            "bGxhckFwcHMuU3RlbGxhci5QRGV2aWNlEiwKBHBpbmcYICABKAsyHi5jb20u",
            "U3RlbGxhckFwcHMuU3RlbGxhci5QUGluZxIuCgVsb2JieRgmIAEoCzIfLmNv",
            "bS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBMb2JieRI0CgVuYW1lcxgnIAEoCzIl",
            "LmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBEZXZpY2VOYW1lcxIyCgVldmVu",
            "dBgoIAEoCzIjLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBHYW1lRXZlbnQS",
            "EgoKaXNfZXhwaXJlZBgpIAEoCCJGCgxQRGV2aWNlTmFtZXMSNgoKZGV2aWNl",
            "X2lkcxgBIAMoCzIiLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBEZXZpY2VJ",
            "ZCJhCglQRGV2aWNlSWQSEQoJZGV2aWNlX2lkGAEgASgEEjMKCWNsaWVudF9p",
            "ZBgCIAEoDjIgLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBDbGllbnQSDAoE",
            "bmFtZRgDIAEoCSKnAQoLUENvbm5lY3Rpb24SMwoEdHlwZRgBIAEoDjIlLmNv",
            "bS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBSZXF1ZXN0VHlwZRIxCgdtb2R1bGVz",
            "GAIgAygOMiAuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUE1vZHVsZRIwCgZy",
            "ZXN1bHQYAyABKA4yIC5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QUmVzdWx0",
            "IhUKBVBQaW5nEgwKBHRpbWUYASABKAQiqAEKBlBMb2JieRIMCgRiZXRzGAEg",
            "AygNEg8KB3ZlcnNpb24YAiABKAQSEwoLdmFsdWVGb3JtYXQYAyABKAkSDwoH",
            "bWVzc2FnZRgEIAMoCRISCgpzdGF0ZV9uYW1lGAUgASgJEhAKCGxhbmd1YWdl",
            "GAYgASgJEjMKBWZsYWdzGAogAygLMiQuY29tLlN0ZWxsYXJBcHBzLlN0ZWxs",
            "YXIuUENsaWVudEZsYWciUgoRUENvbm5lY3Rpb25SZXBvcnQSPQoIcHJvYmxl",
            "bXMYASADKAsyKy5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QQ29ubmVjdGlv",
            "blByb2JsZW0iIgoSUENvbm5lY3Rpb25Qcm9ibGVtEgwKBG5hbWUYASABKAkq",
            "RgoHUFN0YXR1cxIRCg1QX1NUQVRVU19OT05FEAASDwoLUF9TVEFUVVNfT0sQ",
            "ARIXChNQX1NUQVRVU19BTllfRVJST1JTEAIqiQEKDFBSZXF1ZXN0VHlwZRIX",
            "ChNQX1JFUVVFU1RfVFlQRV9OT05FEAASHAoYUF9SRVFVRVNUX1RZUEVfU1VC",
            "U0NSSUJFEAESHgoaUF9SRVFVRVNUX1RZUEVfVU5TVUJTQ1JJQkUQAhIiCh5Q",
            "X1JFUVVFU1RfVFlQRV9VTlNVQlNDUklCRV9BTEwQAypqCgdQUmVzdWx0EhEK",
            "DVBfUkVTVUxUX05PTkUQABIUChBQX1JFU1VMVF9TVUNDRVNTEAESEwoPUF9S",
            "RVNVTFRfRkFJTEVEEAISIQodUF9SRVNVTFRfRFVQTElDQVRFX0NPTk5FQ1RJ",
            "T04QA0JAChdjb20uU3RlbGxhckFwcHMuU3RlbGxhclABqgIiU3RlbGxhckJl",
            "dHMuSW50ZXJuYWwuUHJvdG8uU3RlbGxhcmIGcHJvdG8z"));
      // FromGeneratedCode parses the bytes, resolves imported type names against the dependency
      // array, and binds descriptors to the listed CLR types. The three enums and nine messages
      // are matched to the schema by position, and so is each message's property-name list to its
      // fields. Reordering either list attaches accessors to the wrong fields. The null after the
      // enum array means no extensions. Each message's four trailing nulls mean no oneofs, nested
      // enums, extensions or nested types, so the request's many game-specific fields are
      // independent and may be set together. Each Parser lets reflection deserialize that message
      // type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalmeNo.Internal.Proto.Stellar.StellarCommonReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarDummyReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarPilotReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarHiloReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarFruitSlotsReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarDoubleReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarBalloonReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarFrogReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarTowerReflection.Descriptor, global::SolreTec.Internal.Proto.Stellar.StellarPilotSplitReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarEventsReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarInstantFruitSlotsReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarPlinkoReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarBlackjackReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarFootballReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarPiggyReflection.Descriptor },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::ZalmeNo.Internal.Proto.Stellar.PStatus), typeof(global::ZalmeNo.Internal.Proto.Stellar.PRequestType), typeof(global::ZalmeNo.Internal.Proto.Stellar.PResult), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PClientRequest), global::ZalmeNo.Internal.Proto.Stellar.PClientRequest.Parser, new[]{ "Token", "DeviceId", "PlaceId", "Module", "Trx", "Connection", "Dummy", "Pilot", "Hilo", "FruitSlots", "Double", "Balloon", "Frog", "Tower", "SplitPilot", "InstantFruitSlot", "Plinko", "Blackjack", "Football", "Piggy", "PlayersCount", "Auth", "Ping", "Otp", "Lobby", "Names", "ConnectionReport", "Referrer", "TechnicalWorks", "SkipFormats" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PClientResponse), global::ZalmeNo.Internal.Proto.Stellar.PClientResponse.Parser, new[]{ "Token", "DeviceId", "PlaceId", "Module", "Trx", "Status", "StatusDescription", "Connection", "Dummy", "Pilot", "Hilo", "FruitSlots", "Double", "Balloon", "Frog", "Tower", "SplitPilot", "InstantFruitSlot", "Plinko", "Blackjack", "Football", "Piggy", "Balances", "Device", "Ping", "Lobby", "Names", "Event", "IsExpired" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PDeviceNames), global::ZalmeNo.Internal.Proto.Stellar.PDeviceNames.Parser, new[]{ "DeviceIds" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PDeviceId), global::ZalmeNo.Internal.Proto.Stellar.PDeviceId.Parser, new[]{ "DeviceId", "ClientId", "Name" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PConnection), global::ZalmeNo.Internal.Proto.Stellar.PConnection.Parser, new[]{ "Type", "Modules", "Result" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPing), global::ZalmeNo.Internal.Proto.Stellar.PPing.Parser, new[]{ "Time" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PLobby), global::ZalmeNo.Internal.Proto.Stellar.PLobby.Parser, new[]{ "Bets", "Version", "ValueFormat", "Message", "StateName", "Language", "Flags" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PConnectionReport), global::ZalmeNo.Internal.Proto.Stellar.PConnectionReport.Parser, new[]{ "Problems" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PConnectionProblem), global::ZalmeNo.Internal.Proto.Stellar.PConnectionProblem.Parser, new[]{ "Name" }, null, null, null, null)
          }));
    }
    #endregion

  }
}

#endregion Designer generated code
