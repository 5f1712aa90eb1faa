/*
 * A one-shot push marker. The first Push destroys the arrow and target sprites, shows the nikukyuu
 * sprite and raises a flag; later pushes do nothing. FadeOut tweens that sprite to clear and then
 * destroys this object. Adjust reparents it under UIPanelController at the center panel's scale.
 */
using UnityEngine;
using System.Collections;

public class PushPanelController : MonoBehaviour
{
	[SerializeField] UIPanel panelArrow;
	[SerializeField] UISprite spriteMato;
	[SerializeField] UISprite spriteNikukyuu;
	
	bool isPushed;
	bool isFirst = true;
	
	[SerializeField] float secToFadeOut;

	void Push()
	{
		if(isFirst) {
			Destroy(panelArrow.gameObject);
			Destroy(spriteMato.gameObject);
			spriteNikukyuu.enabled = true;
			isPushed = true;
			isFirst = false;
		}
	}
	
	public bool IsPushedNow()
	{
		// Reads and clears the flag, so a push is reported to one call only.
		bool ret = isPushed;
		isPushed = false;
		return ret;
	}
	
	public void FadeOut()
	{
		StartCoroutine(CoFadeOut());
	}
   
     IEnumerator CoFadeOut()
     {
         TweenColor tc = TweenColor.Begin(spriteNikukyuu.gameObject, secToFadeOut, Color.clear);
         // Polls each frame until the tween disables itself, and only then destroys the object.
         while( tc.enabled )
         {
             yield return 0;
         }
         Destroy(gameObject);
     }
     
	public void Adjust()
	{
		UIPanelController uiPanelController = UIPanelController.Get();
		UIPanel center = uiPanelController.GetPanelCenter();
		// Only the x scale is read, and it is applied uniformly to all three axes.
		float parentScale = center.transform.localScale.x;
		
		transform.parent = uiPanelController.transform;
		transform.localScale = Vector3.one * parentScale;
		transform.localPosition = Vector3.zero;	
	}
}
