using UnityEngine;

/// <summary>
/// Who-throws-first roulette on the native ad panel. The light runs over the team panels, slowing
/// down, and stops on the panel it is on when the given time is up.
/// </summary>
public class TurnOrderRouletteManager : MonoBehaviour
{
	[SerializeField, Header("チームパネル(点灯)")]
	private GameObject[] panel;

	private const float STEP_TIME_MIN = 0.05f;
	private const float STEP_TIME_MAX = 0.5f;

	private float time;
	private float rouletteTime;
	private float stepTime;
	private int nowNo;
	private bool isRoulette;

	public void StartRoulette(float _time)
	{
		rouletteTime = _time;
		time = stepTime = 0f;
		isRoulette = true;
		ShowPanel(Random.Range(0, panel.Length));
	}

	void Update()
	{
		if (!isRoulette) return;
		time += Time.deltaTime;
		stepTime += Time.deltaTime;
		if (time >= rouletteTime)
		{
			isRoulette = false;
		}
		else if (stepTime >= Mathf.Lerp(STEP_TIME_MIN, STEP_TIME_MAX, time / rouletteTime))
		{
			stepTime = 0f;
			ShowPanel((nowNo + 1) % panel.Length);
		}
	}

	void ShowPanel(int _no)
	{
		nowNo = _no;
		for (int i = 0; i < panel.Length; i++)
		{
			panel[i].SetActive(i == nowNo);
		}
	}
}
