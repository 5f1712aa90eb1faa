/*
 * Shows a row of fruit sprites for a combo. DispFruits shows one slot per given type, hides the
 * rest and stores the types. HideFruits then swaps each visible slot to its "_out" sprite and
 * tweens it shrinking and fading out.
 */
using UnityEngine;

public class ComboPanelController : MonoBehaviour 
{
	[SerializeField] UISprite[] fruits;
	private GameSettings.FruitData.Type[] types;

	[SerializeField] private float secHide;
	[SerializeField] private float scaleHide;

	public void DispFruits( GameSettings.FruitData.Type[] types ) 
	{
		// HideFruits reads these stored types to rebuild each slot's sprite name; until this is
		// set, HideFruits does nothing.
		this.types = types;
		for( int i = 0; i < fruits.Length; i++ )
		{
			UISprite s = fruits[ i ];
			if( i < types.Length  ) 
			{
				s.GetComponent< UIHideController >().Disp();
				s.spriteName = "fruit_" + GameSettings.Get().GetTypeFruit( types[ i ] ).name;
				s.MakePixelPerfect();
				// HideFruits tweens the colour to clear, so it is restored here.
				s.color = Color.white;
			}
			else 
			{
				s.GetComponent< UIHideController >().Hide();
			}
		}
	}

	public void HideFruits() 
	{
		for( int i = 0; i < fruits.Length; i++ )
		{
			UISprite s = fruits[ i ];
			// With 2 types and 4 slots, only slots 0 and 1 animate.
			if( types != null && i < types.Length 
			   && s.GetComponent< UIHideController >().IsVisible() == true ) 
			{
				s.spriteName = "fruit_" + GameSettings.Get().GetTypeFruit( types[ i ] ).name + "_out";
				TweenScale.Begin( s.gameObject, secHide, s.transform.localScale * scaleHide );
				TweenColor.Begin( s.gameObject, secHide, Color.clear );
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		foreach( UISprite s in fruits )
		{
			s.GetComponent< UIHideController >().Hide();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{

	
	}
}
