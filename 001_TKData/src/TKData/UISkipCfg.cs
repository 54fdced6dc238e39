using LitJson;

namespace TKData
{
    public class UISkipCfg
    {
        /// <summary>
        /// Pairs a skip kind with the UI panel it opens.
        /// </summary>
        public UISkipCfg(UISkipType t, UIControlName n)
        {
            type = t;
            name = n;
        }

        public UISkipType type { get; set; }

        public UIControlName name { get; set; }
    }
}
