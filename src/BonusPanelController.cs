/*
 * Shows a bonus text that rises from a given spot, fades out and then destroys itself. Disp places
 * it and starts the animation, and with isTimeBonus it also shows a timer icon and moves the label
 * beside it. The coroutine waits on the position tween and on the last color tween before
 * destroying the object.
 */
using UnityEngine;
using System.Collections;

public class BonusPanelController : MonoBehaviour {

	// ボーナス獲得数を表示するラベル
	[SerializeField] private UILabel		labelBonus;

	// 上昇させる秒数
	[SerializeField] private float		secRise;

	// 上昇する量
	[SerializeField] private Vector3	posRise;

	// 補間タイプ
	[SerializeField] private UITweener.Method		methodRise;

	// 消去開始までの秒数
	[SerializeField] private float		secBeginHide;

	// 消去させる秒数
	[SerializeField] private float	secHide;

	// 消去の補間タイプ
	[SerializeField] private UITweener.Method		methodHide;

	// タイマー描画に関するもの
	[SerializeField] private UIPanel		panelTimer;
	[SerializeField] private UISprite		spriteTimer;


	public void Disp(Vector3 pos, string textBonus, bool isTimeBonus = false)
	{
		Transform place = UIPanelController.Get().transform;
		transform.parent = place;
		transform.localPosition = pos;
		transform.localScale = Vector3.one;

		// ボーナス数をセット
		labelBonus.text = textBonus;
		
		// タイマー描画する場合
		if (isTimeBonus)
		{
			// スプライト描画開始
			spriteTimer.enabled = true;

			// ラベルの位置を調整する
			labelBonus.pivot = UIWidget.Pivot.Left;
			Transform trans = labelBonus.transform;
			// The label is now left-anchored and moves right by half the timer sprite's scaled
			// width, so a panel scale of 1 and a sprite width of 40 shift it by 20.
			trans.localPosition += Vector3.right * (panelTimer.transform.localScale.x*spriteTimer.transform.localScale.x/2);
		}

		// 描画とトゥイーンを開始する
		StartCoroutine(CoUpdate()); 
	}

	private IEnumerator CoUpdate()
	{
		// 移動用トゥイーン開始
		TweenPosition tp = TweenPosition.Begin(this.gameObject, secRise, transform.localPosition + posRise);
		tp.method = methodRise;

		// 色変更用トゥイーン開始
		TweenColor tc = TweenColor.Begin(labelBonus.gameObject, secHide, Color.clear);
		tc.method = methodHide;
		// The fade waits secBeginHide, so the text rises visibly before it fades.
		tc.delay  = secBeginHide;
		if (spriteTimer.enabled)
		{
			// Reusing tc lets the wait loop below track the sprite's fade when the sprite is
			// shown.
			tc = TweenColor.Begin(spriteTimer.gameObject, secHide, Color.clear);
			tc.method = methodHide;
			tc.delay  = secBeginHide;
		}
			
		// 終了まで待つ
		while(tp.enabled || tc.enabled) {
			yield return 0;
		}
		
		// 終了したら消しておく
		Destroy(this.gameObject);
	}
}
