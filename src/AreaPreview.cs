/*
 * Plays a slide-in and fade-in of the area preview sprites, then points them at the art for one
 * area number. ShowAreaPreview first stops any running move and color tweens on the sprites, so
 * calling it again restarts the animation instead of stacking tweens. Each sprite is snapped to
 * its start state and then tweened to local x 0 and full opacity over 0.3 seconds, after an
 * optional delay. The area name sprite is only faded, not slid.
 */
using UnityEngine;
using UnityEngine.UI;

public class AreaPreview : MonoBehaviour
{
	//	正方形テーブル
	[SerializeField] private tk2dSprite areaTable = null;

	//	エリアネーム
	[SerializeField] private tk2dSprite areaName = null;

	//	エリアネーム枠
	[SerializeField] private tk2dSprite areaNameFrame = null;

	//	エリアテキスト
	[SerializeField] private tk2dSprite areaText = null;

	//	エリア読み込み
	public void ShowAreaPreview(int _num,float _waitTime = 0.0f)
	{
		// One duration shared by all seven tweens, so the slides and fades finish together.
		float time = 0.3f;

		//	スライドアニメーション

		iTween.Stop(areaTable.gameObject, "move");
		iTween.Stop(areaNameFrame.gameObject, "move");
		iTween.Stop(areaText.gameObject, "move");

		// Assigning a whole Vector3 also zeroes local y and z; the table starts 150 units right,
		// the frame 80 left and the text 180 right, and each moves linearly to x 0.
		areaTable.gameObject.transform.localPosition = new Vector3(150.0f, 0.0f, 0.0f);
		iTween.MoveTo (areaTable.gameObject, iTween.Hash (
			"x",0,
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));


		areaNameFrame.gameObject.transform.localPosition = new Vector3(-80.0f, 0.0f, 0.0f);
		iTween.MoveTo (areaNameFrame.gameObject, iTween.Hash (
			"x",0,
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));

		areaText.gameObject.transform.localPosition = new Vector3(180.0f, 0.0f, 0.0f);
		iTween.MoveTo (areaText.gameObject, iTween.Hash (
			"x",0,
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));

		//	アルファアニメーション

		iTween.Stop(areaTable.gameObject, "color");
		iTween.Stop(areaName.gameObject, "color");
		iTween.Stop(areaNameFrame.gameObject, "color");
		iTween.Stop(areaText.gameObject, "color");

		// Alpha is forced to 0 before each fade, so a sprite never flashes at full opacity during
		// the delay.
		areaTable.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		iTween.ColorTo (areaTable.gameObject, iTween.Hash (
			"color",new Color(1.0f, 1.0f, 1.0f, 1.0f),
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));

		areaName.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		iTween.ColorTo (areaName.gameObject, iTween.Hash (
			"color",new Color(1.0f, 1.0f, 1.0f, 1.0f),
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));

		areaNameFrame.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		iTween.ColorTo (areaNameFrame.gameObject, iTween.Hash (
			"color",new Color(1.0f, 1.0f, 1.0f, 1.0f),
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));

		areaText.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		iTween.ColorTo (areaText.gameObject, iTween.Hash (
			"color",new Color(1.0f, 1.0f, 1.0f, 1.0f),
			"time",time,
			"islocal",true,
			"EaseType",iTween.EaseType.linear,
			iTween.PARAM_LIST.DELAY,_waitTime));

		//	読み込み

		string numStr = _num.ToString ("00");

		// Sprite names use the area number padded to two digits; _num 3 gives
		// "course_Illust_area03", and 12 gives "course_Illust_area12".
		areaTable.SetSprite("course_Illust_area" + numStr);
		areaName.SetSprite("font_area" + numStr);

		areaText.SetSprite("text_area" + numStr);
	}
}
