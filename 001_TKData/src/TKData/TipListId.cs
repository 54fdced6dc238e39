/*
 * Tip list ids run 1 to 15 without gaps; 0 names no member, so default(TipListId) matches none.
 */
namespace TKData
{
	public enum TipListId
	{
		TL_ExpeditionCompleted = 1,
		TL_PriceDraw = 2,
		TL_TaskCompleted = 3,
		TL_TaskDaily = 4,
		TL_DiamondDraw = 5,
		TL_ExpeditionStart = 6,
		TL_PartUpgrade = 7,
		TL_PartCompose = 8,
		TL_TaskStart = 9,
		TL_PvpStart = 10,
		TL_Timer0 = 11,
		TL_Timer1 = 12,
		TL_Tip1 = 13,
		TL_Tip2 = 14,
		TL_Tip3 = 15,
	}
}
