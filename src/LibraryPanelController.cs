using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One slot a fruit, in the order of the fruit data: white once caught, black before, with its count
/// in the slot's label.
/// </summary>
public class LibraryPanelController : MonoBehaviour
{
	[SerializeField] UISprite[] spritesFruit;
	
	public void Setup()
	{
		List<GameSettings.FruitData.Type> types = SaveDataManager.Get().GetTypesOfGotFruits();
		Dictionary<GameSettings.FruitData.Type, int> numOfGotFruits = SaveDataManager.Get().GetNumOfGotFruits();
		int index = 0;
		foreach(GameSettings.FruitData data in GameSettings.Get().GetFruitDatas()) {
			if(!data.IsFruit() || index >= spritesFruit.Length) { continue; }
			UISprite sprite = spritesFruit[index++];
			bool isGot = types.Contains(data.type);
			sprite.spriteName = "fruit_" + data.name;
			sprite.MakePixelPerfect();
			sprite.color = isGot ? Color.white : Color.black;
			sprite.GetComponentInChildren<UILabel>().text = isGot ? numOfGotFruits[data.type].ToString() : "0";
		}
	}
	
	public void Disp()
	{
		GetComponent<UIHideController>().Disp();
	}
	
	public void Hide()
	{
		GetComponent<UIHideController>().Hide();
	}
	
// ーーーーーーーーーー Invoke ーーーーーーーーーー //
	
	void Back()
	{
		TitleManager.Get().ExitLibrary();
	}
}
