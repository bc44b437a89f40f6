namespace org.ElvoMex.Tools
{
    /// <summary>Which server list of servers.json the client pings.</summary>
    public enum UrlType
    {
        Local = 0,
    }
}
