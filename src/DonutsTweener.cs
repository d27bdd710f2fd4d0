/*
 * Animates a donut count label between two integers, reading and writing the number through the
 * label text.
 */
using UnityEngine;

public class DonutsTweener : UITweener {
	[SerializeField] private UILabel donutsCountTxt;

	public int value {
		get {
			return int.Parse(donutsCountTxt.text);
		}
		set {
			donutsCountTxt.text = value.ToString();
		}
	}

	[HideInInspector]public int from;
	[HideInInspector]public int to;

	protected override void OnUpdate(float factor, bool isFinished) {
		// Example: from 0 to 50 at factor 0.5 gives 25. The sound plays only when the shown count
		// rises.
		int res = (int)(from * (1.0f - factor) + to * factor);

		if(res > value) {
			SoundManager.instance.PlaySfx2D(SoundEffect.MenuDonutCounter);	
		}

		value = res;

	}
}
