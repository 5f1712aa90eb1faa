/*
 * Shows a localized tutorial message chosen by a GameFlag. The flag's integer value indexes datas.
 * A Japanese system language picks jp, and any other language picks us. The label is then shown
 * and moved to the stored position, keeping its z.
 */
using UnityEngine;

public class TutorialLabelController : MonoBehaviour
{
	[System.Serializable]
	public class Data
	{
		public string jp;
		public string us;
		public Vector2 pos;
	}
	[SerializeField] Data[] datas;
	
	UILabel uiLabel;
	UIHideController uiHide;
	
	// Use this for initialization
	void Start ()
	{
		uiLabel = GetComponent<UILabel>();
		
		uiHide = GetComponent<UIHideController>();
	}
	
	public void Disp(GameFlag flag)
	{
		// datas needs an entry at every flag value passed in; a smaller array throws.
		Data data = datas[(int)flag];
		switch(Application.systemLanguage) {
		case SystemLanguage.Japanese:
			uiLabel.text = data.jp;
			break;
		default:
			uiLabel.text = data.us;
			break;
		}
		
		uiHide.Disp();
		
		Vector3 pos =  data.pos;	// Vector3に一回変換しないとy,z両方変更されない。
		pos.z = transform.localPosition.z;
		transform.localPosition = pos;
	}
	
	public void Hide()
	{
		uiHide.Hide();
	}
}
