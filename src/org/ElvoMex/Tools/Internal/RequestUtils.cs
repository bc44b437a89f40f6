using System;
using ZalmeNo.Internal.Proto.Stellar;

namespace org.ElvoMex.Tools.Internal
{
    /// <summary>The PAuth that requests carry: the full one, and the short one of pings.</summary>
    public static class RequestUtils
    {
        private static readonly string Version = typeof(RequestUtils).Assembly.GetName().Version?.ToString() ?? "";

        public static PAuth GetDefaultAuth()
        {
            return new PAuth
            {
                Version = Version,
                Platform = Environment.OSVersion.ToString(),
                DeviceModel = Environment.MachineName,
            };
        }

        public static PAuth GetShortAuth() => new PAuth { Version = Version };
    }
}
