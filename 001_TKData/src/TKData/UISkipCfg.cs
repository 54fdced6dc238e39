/*
 * Pairs a UI skip type with the panel it names; the constructor sets both, and the setters can
 * change them.
 */
using LitJson;

namespace TKData
{
    public class UISkipCfg
    {
        public UISkipCfg(UISkipType skipType, UIControlName panelName)
        {
            type = skipType;
            name = panelName;
        }

        public UISkipType type { get; set; }

        public UIControlName name { get; set; }
    }
}
