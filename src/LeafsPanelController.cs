/*
 * Collects the leaf controllers under this object at Awake and publishes itself as the static
 * instance. It sends a swing to a leaf chosen by index or to a random idle leaf. It also reports
 * whether any leaf is still swinging or has fruit waiting to fall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeafsPanelController : MonoBehaviour
{
	static LeafsPanelController instance;
	
	LeafPanelController[] panelLeafs;
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー Static Func ーーーーーーーーーー //
	
	public static LeafsPanelController Get()
	{
		return instance;
	}
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーーー //
// ーーーーーーーーーー Unityより継承されたメソッド群 ーーーーーーーーーー //
	
	// Use this for initialization
	void Awake ()
	{
		instance = this;
		// By default this skips leaves on inactive objects. The array is filled once here and
		// never refreshed.
		panelLeafs = GetComponentsInChildren<LeafPanelController>();
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
// ーーーーーーーーーー ======= *** ======= ーーーーーーーーー //
// ーーーーーーーーーー Func ーーーーーーーーーー //
	
	public int GetNumSwingLeafs()
	{
		return panelLeafs.Length;
	}
	
	/// <summary>
	/// isPlaySE defaults to false here, while LeafPanelController.Swing defaults to true.
	/// </summary>
	public void SwingIndexLeaf(int index, GameSettings.FruitData.Type type, bool isPlaySE = false)
	{
		panelLeafs[index].Swing(type, isPlaySE);
	}
	
	public void SwingAnyLeaf(GameSettings.FruitData.Type type)
	{
		StartCoroutine(CoSwingAnyLeaf(type));
	}
	
	/// <summary>
	/// Each frame it rebuilds the list of idle leaves and picks one uniformly; Random.Range's upper
	/// bound is exclusive for ints. If every leaf is busy it retries the next frame, so the swing
	/// may be delayed for as long as all leaves stay busy. For example, with 4 leaves of which 3
	/// are swinging, Count is 1 and index 0 is chosen.
	/// </summary>
	IEnumerator CoSwingAnyLeaf(GameSettings.FruitData.Type type)
	{
		while(true) {
			List<LeafPanelController> entries = new List<LeafPanelController>();
			foreach(LeafPanelController panelLeaf in panelLeafs) {
				if(! panelLeaf.IsSwing()) {
					entries.Add(panelLeaf);
				}
			}
			if(entries.Count > 0) {
				int index = UnityEngine.Random.Range(0, entries.Count );
				entries[index].Swing(type);
				break;
			}
			yield return 0;
		}
	}
	
	public bool IsSwingAnyLeaf()
	{
		foreach(LeafPanelController leaf in panelLeafs) {
			if(leaf.IsSwing()) {
				return true;
			}
		}
		return false;
	}
	
	public bool IsFallAnyFruit()
	{
		foreach(LeafPanelController leaf in panelLeafs) {
			if(leaf.IsFallFruit()) {
				return true;
			}
		}
		return false;
	}
	
}
