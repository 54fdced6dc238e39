/*
 * A chapter and section pair naming one place where a chip drops, built by ChipCfg.ReadFromJson.
 */
namespace TKData
{
    public class structWhereDrop
    {
        public int chapterid {get;set;}
        public int sectionid {get;set;}
    }
}
