/// <summary>
/// Item grades, used as indexes 0 to 6 of csStageController.mGetItemCount.
/// </summary>
public enum ITEM_GRADE
{
	ITEM_GRADE_COMMON = 0,
	ITEM_GRADE_RARE,
	ITEM_GRADE_EPIC,
	ITEM_GRADE_LEGEND,
	ITEM_GRADE_MYTH,
	ITEM_GRADE_WONDER,
	ITEM_GRADE_COSMOS
}
