/*
 * Holds one global coefficient for tankman experience output, set through its property rather than
 * read from JSON.
 */
namespace TKData
{
    public class GameCfg
    {
        public GameCfg()
        {
        }

        public float tankmanexpOutCoefficient { get; set; }
    }
}
