// Stand-in for the game server: the web format (Stellar_web.proto) converted to and from the native one.
using ZalmeNo.Internal.Proto.Stellar;

namespace GameServer
{
    public static class WebFormat
    {
        public static PClientRequest ToNative(PClientWebRequest request)
        {
            return new PClientRequest
            {
                Trx = request.Trx,
                Module = request.Module,
                Pilot = request.Pilot,
                Ping = request.Ping,
                Token = request.Token,
            };
        }

        public static PClientWebResponse ToWeb(PClientResponse response)
        {
            return new PClientWebResponse
            {
                Trx = response.Trx,
                Pilot = response.Pilot,
                StatusDescription = response.StatusDescription,
                Ping = response.Ping,
                Event = response.Event,
                Status = response.Status switch
                {
                    PStatus.Ok => PWebStatus.Ok,
                    PStatus.AnyErrors => PWebStatus.AnyErrors,
                    _ => PWebStatus.None,
                },
            };
        }
    }
}
