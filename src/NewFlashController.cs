/*
 * Drifts the label's RGB channels toward one of eight on/off patterns, moving to the next pattern
 * each time speedColorRate × elapsed seconds builds up past 1. Alpha is left unchanged.
 */
using UnityEngine;

public class NewFlashController : MonoBehaviour
{
	[SerializeField] float speedColorRate;
	
	UILabel	labelNew;
	
	
	int		colorIndex;
	float	colorLoop;
	
	// Use this for initialization
	void Start ()
	{
		labelNew = GetComponent<UILabel>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		float addColor = speedColorRate * Time.deltaTime;
		colorLoop += addColor;
		if(colorLoop > 1f) {
			colorLoop = 0f;
			colorIndex = (colorIndex + 1) % 8;
		}
		Color color = labelNew.color;
		for(int i = 0; i < 3; ++i) {
			// Bit i of colorIndex + 1 decides whether channel i rises or falls. Index 0 gives 1,
			// so red rises while green and blue fall. Index 7 gives 8, so all three fall.
			if( ( (colorIndex + 1)>>i ) % 2 > 0 ) {
				color[i] += addColor;
			} else {
				color[i] -= addColor;
			}
			color[i] = Mathf.Clamp(color[i], 0f, 1f);
		}
		
		labelNew.color = color;
	}
}
