using Google.Protobuf;
using ZalmeNo.Internal.Proto.Stellar;

namespace org.ElvoMex.Tools
{
    public static class CommonUtils
    {
        public static PModule CurrentSelectedGame { get; set; }

        /// <summary>Makes token the app's token, which ping requests carry.</summary>
        public static void UpdateTokenInfo(ByteString token)
        {
            GlobalModelFields.Token = token;
        }
    }
}
