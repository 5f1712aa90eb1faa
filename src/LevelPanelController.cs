/*
 * Shows the level padded to two digits; for example, 3 becomes "Level 03".
 */
using UnityEngine;

public class LevelPanelController : MonoBehaviour
{
	[SerializeField] UILabel labelLevel;
	
	public void SetValueLevel(int level)
	{
		labelLevel.text	= "Level " + level.ToString("D2");
	}
}
