// Stands in for the game's server (not rebuilt): HTTP pages, the CDN files and the TCP battle server.
namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
