/*
 * Shows the score padded to seven digits; for example, 1234 becomes "Score 0001234".
 */
using UnityEngine;

public class ScorePanelController : MonoBehaviour
{
	[SerializeField] UILabel labelScore;

	public void SetValueScore(int score)
	{
		labelScore.text	= "Score " + score.ToString("D7");
	}
}
