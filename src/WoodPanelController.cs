/*
 * Exposes its wood sprite to other code through GetWood.
 */
using UnityEngine;

public class WoodPanelController : MonoBehaviour
{
	[SerializeField] UISprite	spriteWood;
	
	public UISprite GetWood()
	{
		return spriteWood;
	}
}
