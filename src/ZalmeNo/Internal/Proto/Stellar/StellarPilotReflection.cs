#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ZalmeNo.Internal.Proto.Stellar {

  /// <summary>Holder for reflection information generated from Stellar_pilot.proto</summary>
  public static class StellarPilotReflection {

    #region Descriptor
    /// <summary>File descriptor for Stellar_pilot.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the same FileDescriptor instance on every call. The first read of this property,
      // or of any other static member, makes the runtime run the static constructor below first.
      // If that constructor threw, each access to this class throws TypeInitializationException
      // instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Assigned only once, inside the static constructor, and never written again after that.
    /// Keeping the field private and exposing only a getter means no caller can swap the descriptor
    /// once it is built.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Runs at most once per application domain, and the runtime locks it so concurrent first
    /// callers wait for it to finish. The order inside matters. First the bytes are decoded. Next
    /// the dependency descriptors are read, which runs their own static constructors. Only then is
    /// this file's descriptor built, so it can resolve types that those files declare.
    /// </summary>
    static StellarPilotReflection() {
      // string.Concat joins the chunks in the order listed, and only the joined text is
      // base64-decoded, so a chunk boundary may fall inside a 4-character base64 group.
      // Reordering, removing or editing any chunk corrupts the serialized descriptor. Invalid
      // base64 makes FromBase64String throw FormatException here, and that surfaces as a
      // TypeInitializationException when the class is first used.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChNTdGVsbGFyX3BpbG90LnByb3RvEhdjb20uU3RlbGxhckFwcHMuU3RlbGxh",
            "choUU3RlbGxhcl9ldmVudHMucHJvdG8aFFN0ZWxsYXJfY29tbW9uLnByb3Rv",
            "IuQEChFQUGlsb3RHYW1lUmVxdWVzdBINCgV0b2tlbhgBIAEoDBILCgN0cngY",
            "AiABKAwSMQoEcGluZxgUIAEoCzIjLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFy",
            "LlBQaWxvdFBpbmcSLwoDYmV0GBYgASgLMiIuY29tLlN0ZWxsYXJBcHBzLlN0",
            "ZWxsYXIuUFBpbG90QmV0EjQKBnVuX2JldBgXIAEoCzIkLmNvbS5TdGVsbGFy",
            "QXBwcy5TdGVsbGFyLlBQaWxvdFVuQmV0EjEKBHRha2UYGCABKAsyIy5jb20u",
            "U3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RUYWtlEjEKBGluZm8YGSABKAsy",
            "Iy5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RJbmZvEi8KA2J1eRgb",
            "IAEoCzIiLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBQaWxvdEJ1eRIxCgRr",
            "ZXlzGBwgASgLMiMuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBpbG90S2V5",
            "cxIxCgRsb2dvGB0gASgLMiMuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBp",
            "bG90TG9nbxIXCg9uZWlnaGJvcnNfY291bnQYMiABKA0SEgoKc3RhdGVfaW5m",
            "bxhlIAEoCBIRCglnYW1lX2luZm8YZiABKAgSFQoNamFja3BvdHNfaW5mbxhn",
            "IAEoCBIUCgxwbGF5ZXJzX2luZm8YaCABKAgSGQoRY3VycmVudF9iZXRzX2lu",
            "Zm8YaSABKAgSFAoMaGlzdG9yeV9pbmZvGGogASgIIo0HChJQUGlsb3RHYW1l",
            "UmVzcG9uc2USCwoDdHJ4GAIgASgMEjUKBnN0YXR1cxgDIAEoDjIlLmNvbS5T",
            "dGVsbGFyQXBwcy5TdGVsbGFyLlBQaWxvdFN0YXR1cxIaChJzdGF0dXNfZGVz",
            "Y3JpcHRpb24YBCABKAkSMwoFc3RhdGUYBiABKAsyJC5jb20uU3RlbGxhckFw",
            "cHMuU3RlbGxhci5QUGlsb3RTdGF0ZRIPCgdoaXN0b3J5GAkgAygDEjAKBGJv",
            "dHMYCiADKAsyIi5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RCb3QS",
            "DAoEbmFtZRgMIAEoCRI5CghqYWNrcG90cxgNIAEoCzInLmNvbS5TdGVsbGFy",
            "QXBwcy5TdGVsbGFyLlBFdmVudEphY2twb3RzEjEKBHBpbmcYFCABKAsyIy5j",
            "b20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RQaW5nEi8KA2JldBgWIAEo",
            "CzIiLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBQaWxvdEJldBI0CgZ1bl9i",
            "ZXQYFyABKAsyJC5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RVbkJl",
            "dBIxCgR0YWtlGBggASgLMiMuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBp",
            "bG90VGFrZRIxCgRpbmZvGBkgASgLMiMuY29tLlN0ZWxsYXJBcHBzLlN0ZWxs",
            "YXIuUFBpbG90SW5mbxJICg1wbGF5ZXJzX2NvdW50GBogASgLMjEuY29tLlN0",
            "ZWxsYXJBcHBzLlN0ZWxsYXIuUFBpbG90VXBkYXRlUGxheWVyc0NvdW50Ei8K",
            "A2J1eRgbIAEoCzIiLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBQaWxvdEJ1",
            "eRIxCgRrZXlzGBwgASgLMiMuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBp",
            "bG90S2V5cxIxCgRsb2dvGB0gASgLMiMuY29tLlN0ZWxsYXJBcHBzLlN0ZWxs",
            "YXIuUFBpbG90TG9nbxJACgxjdXJyZW50X2JldHMYHiABKAsyKi5jb20uU3Rl",
            "bGxhckFwcHMuU3RlbGxhci5QUGlsb3RDdXJyZW50QmV0cxIzCgVldmVudBgo",
            "IAEoCzIkLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBQaWxvdEV2ZW50IuQB",
            "CglQUGlsb3RCb3QSCgoCaWQYASABKAQSDQoFdG9rZW4YAiABKAwSDQoFcGxh",
            "Y2UYAyABKA0SDAoEbmFtZRgEIAEoCRILCgNiZXQYBSABKAQSCwoDd2luGAYg",
            "ASgEEgoKAmtmGAcgASgEEg0KBXJvdW5kGAggASgEEhIKCmNyZWF0ZWRfYXQY",
            "CSABKAMSDgoGd2luX2F0GAogASgDEhEKCWlzX3BsYXllchgLIAEoCBIzCglj",
            "bGllbnRfaWQYDCABKA4yIC5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QQ2xp",
            "ZW50IjAKGFBQaWxvdFVwZGF0ZVBsYXllcnNDb3VudBIUCgxwbGF5ZXJfY291",
            "bnQYASABKA0ijgIKC1BQaWxvdFN0YXRlEgoKAmlkGAEgASgEEjwKCmdhbWVf",
            "c3RhdGUYAiABKA4yKC5jb20uU3RlbGxhckFwcHMuU3RlbGxhci5QRXZlbnRH",
            "YW1lU3RhdGUSDAoEdGljaxgDIAEoBBINCgV2YWx1ZRgEIAEoBBIVCg10aWNr",
            "X2ludGVydmFsGAYgASgEEhIKCnN0YXJ0X3RpbWUYCiABKAMSEAoIZW5kX3Rp",
            "bWUYCyABKAMSFAoMY3VycmVudF90aW1lGAwgASgDEgwKBG5hbWUYDSABKAkS",
            "EQoJdW5pcXVlX2lkGA4gASgEEhIKCm11bHRfYWNjZWwYDyABKAISEAoIaXNf",
            "dHVyYm8YFCABKAgivAEKCVBQaWxvdEJldBINCgVwbGFjZRgBIAEoDRILCgNi",
            "ZXQYAiABKAQSCgoCaWQYAyABKAQSCwoDd2luGAQgASgEEgoKAmtmGAUgASgE",
            "EjgKBnN0YXR1cxgGIAEoDjIoLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBQ",
            "aWxvdEJldFN0YXR1cxIQCghjdXJyZW5jeRgHIAEoCRIQCghzdGF0ZV9pZBgI",
            "IAEoBBIQCghpc19sdWNreRgJIAEoCCJFChFQUGlsb3RDdXJyZW50QmV0cxIw",
            "CgRiZXRzGAEgAygLMiIuY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBpbG90",
            "QmV0IigKC1BQaWxvdFVuQmV0Eg0KBXBsYWNlGAEgASgNEgoKAmlkGAMgASgE",
            "InUKClBQaWxvdFRha2USDQoFcGxhY2UYASABKA0SDAoEdGljaxgCIAEoBBIK",
            "CgJpZBgDIAEoBBINCgV2YWx1ZRgEIAEoBBIKCgJrZhgFIAEoBBIQCghzdGF0",
            "ZV9rZhgGIAEoBBIRCglhdXRvX3Rha2UYByABKAgiGwoJUFBpbG90QnV5Eg4K",
            "BmFtb3VudBgBIAEoBCLuAwoKUFBpbG90SW5mbxIMCgRiZXRzGAEgAygNEg8K",
            "B3ZlcnNpb24YAiABKAQSDgoGb25saW5lGAMgASgNEhMKC3ZhbHVlRm9ybWF0",
            "GAQgASgJEjEKBHNraW4YBSABKA4yIy5jb20uU3RlbGxhckFwcHMuU3RlbGxh",
            "ci5QUGlsb3RTa2luEg8KB21lc3NhZ2UYBiADKAkSEgoKc3RhdGVfbmFtZRgI",
            "IAEoCRIQCghsb2dvX3VybBgJIAEoCRIQCghsYW5ndWFnZRgKIAEoCRIUCgxk",
            "aXNhYmxlX2xvZ28YCyABKAgSPgoLY3VzdG9tX3NraW4YDCABKAsyKS5jb20u",
            "U3RlbGxhckFwcHMuU3RlbGxhci5QUGlsb3RDdXN0b21Ta2luEhIKCmJhbm5l",
            "cl91cmwYDSABKAkSEAoIcmVmZXJyZXIYDiABKAQSFwoPc2hvd19kaXNjbGFp",
            "bWVyGA8gASgIEjMKBWZsYWdzGBAgAygLMiQuY29tLlN0ZWxsYXJBcHBzLlN0",
            "ZWxsYXIuUENsaWVudEZsYWcSIAoYaXNfbGlnaHRfYmxvY2tfaG9tZV9wbGF5",
            "GBEgASgIEh8KF2lzX2hhcmRfYmxvY2tfaG9tZV9wbGF5GBIgASgIEhMKC2Rl",
            "ZmF1bHRfYmV0GBMgASgNIlQKEFBQaWxvdEN1c3RvbVNraW4SEgoKYmFja2dy",
            "b3VuZBgBIAEoBRITCgtyb2NrZXRfc2tpbhgCIAEoBRIXCg9yb2NrZXRfZWxl",
            "bWVudHMYAyADKAUiMgoKUFBpbG90S2V5cxIRCglzZXJ2ZXJLZXkYASABKAwS",
            "EQoJY2xpZW50S2V5GA4gASgMIiYKClBQaWxvdFBpbmcSDAoEdGltZRgBIAEo",
            "BBIKCgJpZBgCIAEoBCKtAwoLUFBpbG90RXZlbnQSCgoCaWQYASABKAQSQgoN",
            "YmFsYW5jZV9ldmVudBgCIAEoCzIrLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFy",
            "LlBQaWxvdEV2ZW50QmFsYW5jZRJCCg1qYWNrcG90X2V2ZW50GAMgASgLMisu",
            "Y29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIuUFBpbG90RXZlbnRKYWNrcG90EkMK",
            "C2ZpbmFsX2JvbnVzGAQgASgLMi4uY29tLlN0ZWxsYXJBcHBzLlN0ZWxsYXIu",
            "UFBpbG90RXZlbnRGaW5hbEJvbnVzEjYKBHRha2UYBSABKAsyKC5jb20uU3Rl",
            "bGxhckFwcHMuU3RlbGxhci5QUGlsb3RFdmVudFRha2USPAoHcmVzdGFydBgG",
            "IAEoCzIrLmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBQaWxvdEV2ZW50UmVz",
            "dGFydBJPChFjb21tdW5pdHlfamFja3BvdBgHIAEoCzI0LmNvbS5TdGVsbGFy",
            "QXBwcy5TdGVsbGFyLlBQaWxvdEV2ZW50Q29tbXVuaXR5SmFja3BvdCKFAQob",
            "UFBpbG90RXZlbnRDb21tdW5pdHlKYWNrcG90EhEKCXRvdGFsX3dpbhgBIAEo",
            "AxIQCghjdXJyZW5jeRgCIAEoCRJBCghqYWNrcG90cxgDIAMoCzIvLmNvbS5T",
            "dGVsbGFyQXBwcy5TdGVsbGFyLlBFdmVudENvbW11bml0eUphY2twb3QiMwoS",
            "UFBpbG90RXZlbnRCYWxhbmNlEg0KBXBsYWNlGAEgASgNEg4KBmFtb3VudBgD",
            "IAEoAyJsChJQUGlsb3RFdmVudEphY2twb3QSNwoHamFja3BvdBgBIAEoCzIm",
            "LmNvbS5TdGVsbGFyQXBwcy5TdGVsbGFyLlBFdmVudEphY2twb3QSDgoGYW1v",
            "dW50GAIgASgDEg0KBXBsYWNlGAMgASgNIjYKFVBQaWxvdEV2ZW50RmluYWxC",
            "b251cxINCgVwbGFjZRgBIAEoDRIOCgZhbW91bnQYAyABKAMiQgoPUFBpbG90",
            "RXZlbnRUYWtlEi8KA2JvdBgBIAEoCzIiLmNvbS5TdGVsbGFyQXBwcy5TdGVs",
            "bGFyLlBQaWxvdEJvdCIgChJQUGlsb3RFdmVudFJlc3RhcnQSCgoCb2sYASAB",
            "KAgiJgoKUFBpbG90TG9nbxIKCgJpZBgBIAEoDRIMCgRkYXRhGAIgASgMKpIB",
            "ChRQUGFja2V0RW5jcnlwdGVkVHlwZRIXChNQX1BBQ0tFVF9UWVBFX1BMQUlO",
            "EAASHwobUF9QQUNLRVRfVFlQRV9FTkNSWVBURURfUlNBEAESHwobUF9QQUNL",
            "RVRfVFlQRV9FTkNSWVBURURfQUVTEAISHwobUF9QQUNLRVRfVFlQRV9FTkNS",
            "WVBURURfREVTEAMqVgoTUFBhY2tldENvbXByZXNzVHlwZRIeChpQX1BBQ0tF",
            "VF9UWVBFX1VOQ09NUFJFU1NFRBAAEh8KG1BfUEFDS0VUX1RZUEVfQ09NUFJF",
            "U1NFRF9HWhABKssCCgxQUGlsb3RTdGF0dXMSHgoaUF9QSUxPVF9TVEFUVVNf",
            "VU5TUEVDSUZJRUQQABIVChFQX1BJTE9UX1NUQVRVU19PSxABEhgKFFBfUElM",
            "T1RfU1RBVFVTX0VSUk9SEAISJwojUF9QSUxPVF9TVEFUVVNfSU5TVUZGSUNJ",
            "RU5UX0JBTEFOQ0UQAxIfChtQX1BJTE9UX1NUQVRVU19NT1JFX09ORV9CRVQQ",
            "BBIeChpQX1BJTE9UX1NUQVRVU19XUk9OR19TVEFURRAFEiIKHlBfUElMT1Rf",
            "U1RBVFVTX1dST05HX0JFVF9TVEFURRAGEiIKHlBfUElMT1RfU1RBVFVTX1NU",
            "QVRFX05PVF9SRUFEWRAHEh0KGVBfUElMT1RfU1RBVFVTX0FVVEhfRVJST1IQ",
            "MhIZChRQX1BJTE9UX1NUQVRVU19FVkVOVBDHASpCCgpQUGlsb3RTa2luEhgK",
            "FFBfUElMT1RfU0tJTl9ERUZBVUxUEAASGgoWUF9QSUxPVF9TS0lOX1NVQk1B",
            "UklORRABKpkCChFQUGlsb3RTa2luRWxlbWVudBIdChlQX1BJTE9UX1NLSU5f",
            "RUxFTUVOVF9CT0RZEAASHQoZUF9QSUxPVF9TS0lOX0VMRU1FTlRfTk9TRRAB",
            "Eh4KGlBfUElMT1RfU0tJTl9FTEVNRU5UX0RFQ0FMEAISHQoZUF9QSUxPVF9T",
            "S0lOX0VMRU1FTlRfRkxBRxADEh0KGVBfUElMT1RfU0tJTl9FTEVNRU5UX0xP",
            "R08QBBIfChtQX1BJTE9UX1NLSU5fRUxFTUVOVF9XSU5ET1cQBRIiCh5QX1BJ",
            "TE9UX1NLSU5fRUxFTUVOVF9MRUZUX1dJTkcQBhIjCh9QX1BJTE9UX1NLSU5f",
            "RUxFTUVOVF9SSUdIVF9XSU5HEAcqigIKD1BQaWxvdEJldFN0YXR1cxIiCh5Q",
            "X1BJTE9UX0JFVF9TVEFUVVNfVU5TUEVDSUZJRUQQABIdChlQX1BJTE9UX0JF",
            "VF9TVEFUVVNfQUNDRVBUEAESHQoZUF9QSUxPVF9CRVRfU1RBVFVTX0NBTkNF",
            "TBACEhoKFlBfUElMT1RfQkVUX1NUQVRVU19XSU4QAxIbChdQX1BJTE9UX0JF",
            "VF9TVEFUVVNfTE9TRRAEEh4KGlBfUElMT1RfQkVUX1NUQVRVU19CSUxMSU5H",
            "EAUSHQoZUF9QSUxPVF9CRVRfU1RBVFVTX1JFSkVDVBAGEh0KGFBfUElMT1Rf",
            "QkVUX1NUQVRVU19FUlJPUhD0A0JAChdjb20uU3RlbGxhckFwcHMuU3RlbGxh",
            "clABqgIiU3RlbGxhckJldHMuSW50ZXJuYWwuUHJvdG8uU3RlbGxhcmIGcHJv",
            "dG8z"));
      // FromGeneratedCode parses the bytes into a FileDescriptor and resolves cross-file type
      // references against the dependency array. That array holds the events and common
      // descriptors, and the file's own descriptor needs them to link the types it uses from those
      // files. The GeneratedClrTypeInfo argument is matched to the parsed declarations by
      // position. The six enum types line up with the file's top-level enums in order. The null in
      // the extensions slot means no extensions are registered. Each of the 22 message entries
      // lines up with a top-level message, giving its CLR type, its static Parser and one property
      // name per field, in field order. For example, PPilotUpdatePlayersCount passes one name,
      // "PlayerCount", for its single field, while PPilotGameRequest passes 17 names, from "Token"
      // through "HistoryInfo". Each message entry passes null for oneof names, nested enums,
      // extensions and nested messages. When a schema changes, every list here must change with
      // it, keeping the same order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ZalmeNo.Internal.Proto.Stellar.StellarEventsReflection.Descriptor, global::ZalmeNo.Internal.Proto.Stellar.StellarCommonReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::ZalmeNo.Internal.Proto.Stellar.PPacketEncryptedType), typeof(global::ZalmeNo.Internal.Proto.Stellar.PPacketCompressType), typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotStatus), typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotSkin), typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotSkinElement), typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotBetStatus), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotGameRequest), global::ZalmeNo.Internal.Proto.Stellar.PPilotGameRequest.Parser, new[]{ "Token", "Trx", "Ping", "Bet", "UnBet", "Take", "Info", "Buy", "Keys", "Logo", "NeighborsCount", "StateInfo", "GameInfo", "JackpotsInfo", "PlayersInfo", "CurrentBetsInfo", "HistoryInfo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotGameResponse), global::ZalmeNo.Internal.Proto.Stellar.PPilotGameResponse.Parser, new[]{ "Trx", "Status", "StatusDescription", "State", "History", "Bots", "Name", "Jackpots", "Ping", "Bet", "UnBet", "Take", "Info", "PlayersCount", "Buy", "Keys", "Logo", "CurrentBets", "Event" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotBot), global::ZalmeNo.Internal.Proto.Stellar.PPilotBot.Parser, new[]{ "Id", "Token", "Place", "Name", "Bet", "Win", "Kf", "Round", "CreatedAt", "WinAt", "IsPlayer", "ClientId" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotUpdatePlayersCount), global::ZalmeNo.Internal.Proto.Stellar.PPilotUpdatePlayersCount.Parser, new[]{ "PlayerCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotState), global::ZalmeNo.Internal.Proto.Stellar.PPilotState.Parser, new[]{ "Id", "GameState", "Tick", "Value", "TickInterval", "StartTime", "EndTime", "CurrentTime", "Name", "UniqueId", "MultAccel", "IsTurbo" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotBet), global::ZalmeNo.Internal.Proto.Stellar.PPilotBet.Parser, new[]{ "Place", "Bet", "Id", "Win", "Kf", "Status", "Currency", "StateId", "IsLucky" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotCurrentBets), global::ZalmeNo.Internal.Proto.Stellar.PPilotCurrentBets.Parser, new[]{ "Bets" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotUnBet), global::ZalmeNo.Internal.Proto.Stellar.PPilotUnBet.Parser, new[]{ "Place", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotTake), global::ZalmeNo.Internal.Proto.Stellar.PPilotTake.Parser, new[]{ "Place", "Tick", "Id", "Value", "Kf", "StateKf", "AutoTake" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotBuy), global::ZalmeNo.Internal.Proto.Stellar.PPilotBuy.Parser, new[]{ "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotInfo), global::ZalmeNo.Internal.Proto.Stellar.PPilotInfo.Parser, new[]{ "Bets", "Version", "Online", "ValueFormat", "Skin", "Message", "StateName", "LogoUrl", "Language", "DisableLogo", "CustomSkin", "BannerUrl", "Referrer", "ShowDisclaimer", "Flags", "IsLightBlockHomePlay", "IsHardBlockHomePlay", "DefaultBet" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotCustomSkin), global::ZalmeNo.Internal.Proto.Stellar.PPilotCustomSkin.Parser, new[]{ "Background", "RocketSkin", "RocketElements" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotKeys), global::ZalmeNo.Internal.Proto.Stellar.PPilotKeys.Parser, new[]{ "ServerKey", "ClientKey" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotPing), global::ZalmeNo.Internal.Proto.Stellar.PPilotPing.Parser, new[]{ "Time", "Id" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEvent), global::ZalmeNo.Internal.Proto.Stellar.PPilotEvent.Parser, new[]{ "Id", "BalanceEvent", "JackpotEvent", "FinalBonus", "Take", "Restart", "CommunityJackpot" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEventCommunityJackpot), global::ZalmeNo.Internal.Proto.Stellar.PPilotEventCommunityJackpot.Parser, new[]{ "TotalWin", "Currency", "Jackpots" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEventBalance), global::ZalmeNo.Internal.Proto.Stellar.PPilotEventBalance.Parser, new[]{ "Place", "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEventJackpot), global::ZalmeNo.Internal.Proto.Stellar.PPilotEventJackpot.Parser, new[]{ "Jackpot", "Amount", "Place" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEventFinalBonus), global::ZalmeNo.Internal.Proto.Stellar.PPilotEventFinalBonus.Parser, new[]{ "Place", "Amount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEventTake), global::ZalmeNo.Internal.Proto.Stellar.PPilotEventTake.Parser, new[]{ "Bot" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotEventRestart), global::ZalmeNo.Internal.Proto.Stellar.PPilotEventRestart.Parser, new[]{ "Ok" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ZalmeNo.Internal.Proto.Stellar.PPilotLogo), global::ZalmeNo.Internal.Proto.Stellar.PPilotLogo.Parser, new[]{ "Id", "Data" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
