namespace SolreTec.TestBots
{
    // SHELL: filled by the issue "TestBots".
    public class FastLogger
    {
    }
}
