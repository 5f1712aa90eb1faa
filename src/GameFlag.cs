/// <summary>
/// Bits of SaveDataManager's flags. TutorialLabelController's datas follow this order.
/// </summary>
public enum GameFlag
{
	Tutorial_Time		= 0,
	Tutorial_GetFruit	= 1,
	Tutorial_FallFruit	= 2,
	Tutorial_Combo		= 3,
	Tutorial_Nikukyuu	= 4,
	Tutorial_Shake		= 5,
	Tutorial_Fever		= 6,
	Tutorial_Spider		= 7,
}
