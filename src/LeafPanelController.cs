/*
 * Animates one leaf. Swing starts a coroutine that plays the swing sound, launches a separate fall
 * coroutine, and rocks the leaf about z for secSwing seconds. The fall coroutine waits the fruit's
 * secAppearWait, then creates the spider or fruit prefab under the world objects panel at the
 * leaf's position and calls Appear. Two counters let IsSwing and IsFallFruit report any swing or
 * pending fall that is still running.
 */
using UnityEngine;
using System.Collections;

public class LeafPanelController : MonoBehaviour
{
	[SerializeField] UISprite	spriteLeaf;
	[SerializeField] FruitPanelController prefabSpiderPanel;
	[SerializeField] FruitPanelController prefabFruitPanel;
	
	[SerializeField] float	secSwing;
	[SerializeField] float	angleSwingMax;
	[SerializeField] float	secSwingLoop;
	
	// Counted, so a leaf swung again while busy stays busy until its last swing or drop ends.
	int numSwing;
	/// <summary>
	/// Counts falls still inside their appear wait. It is decremented only after the panel has been
	/// created.
	/// </summary>
	int numFallFruit;
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー Unityより継承されたメソッド群 ーーーーーーーーーー //
	
	// Use this for initialization
	void Start ()
	{
	}
	
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー Invoke ーーーーーーーーーー //
	
	public void Swing(GameSettings.FruitData.Type type, bool isPlaySE = true)
	{
		StartCoroutine(CoSwing(type, isPlaySE));
	}
	
	IEnumerator CoSwing(GameSettings.FruitData.Type type, bool isPlaySE)
	{
		numSwing++;
		if(isPlaySE) {
			audio.clip = GameSettings.Get().GetSESwingLeaf();
			audio.Play();
		}
		
		// Runs as its own coroutine, so the appear wait does not hold up the swing animation. The
		// fall can end before or after the swing does.
		StartCoroutine(FallFruit(type));
	
		float sec = 0;
		while(sec < secSwing) {
			float rate = 1f - sec / secSwing;
			// The amplitude shrinks linearly to zero over secSwing, and the sine repeats every 2 ×
			// secSwingLoop. For example, with secSwing 1, angleSwingMax 30 and secSwingLoop 0.25,
			// at sec 0.125 the rate is 0.875 and the sine is 1, giving 26.25 degrees.
			Vector3 rotate = Vector3.forward* angleSwingMax * rate * Mathf.Sin(Mathf.PI * (sec / secSwingLoop));
			transform.eulerAngles = rotate;
			sec += Time.deltaTime;
			yield return 0;
		}
		numSwing--;
	}
	
	public bool IsSwing()
	{
		return numSwing > 0;
	}
	
	IEnumerator FallFruit(GameSettings.FruitData.Type type)
	{
		numFallFruit++;
		
		GameSettings.FruitData fruitData = GameSettings.Get().GetTypeFruit(type);
		
		yield return new WaitForSeconds(fruitData.secAppearWait);
		FruitPanelController fruitPanel = null;
		if(type == GameSettings.FruitData.Type.Spider) {
			fruitPanel = Instantiate(prefabSpiderPanel) as FruitPanelController;
		} else {
			fruitPanel = Instantiate(prefabFruitPanel) as FruitPanelController;
		}
		
		UIPanel objectsPanel = RootPanelController.Get().GetWorldPanel().GetObjectsPanel();
		fruitPanel.transform.parent = objectsPanel.transform;
		// Uses the leaf's local position plus one unit on z.
		fruitPanel.transform.localPosition = transform.localPosition + Vector3.forward;
		fruitPanel.transform.localScale = Vector3.one;
		fruitPanel.Appear(type);
		
		numFallFruit--;
	}
	
	public bool IsFallFruit()
	{
		return numFallFruit > 0;
	}
	
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー UpdateMethods ーーーーーーーーーー //
	
	void Update ()
	{
	}
}
