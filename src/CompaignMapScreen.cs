/*
 * Repaints campaign progress each time the screen is enabled, and closes by popping itself off the
 * screen stack.
 */
using UnityEngine;

public class CompaignMapScreen : IScreen {	
	[Space(10)]
	[SerializeField] private CompaignMapCell[] cells;
	[SerializeField] private UIButton okBtn;
	
	private void Awake() {
		okBtn.onClick.Add(new EventDelegate(onOkBtnClick));
	}
	
	private void onOkBtnClick() {
		ScreenController.instance.PopScreen();
	}
	
	private void OnEnable() {
		Repaint();
	}
	
	private void Repaint() {
		// Cells before the next limit are On, the next one is Active and the rest are Off. For
		// example, passed limit index 2 gives cells 0–2 On, cell 3 Active, and cells 4 onward Off.
		int nextLimitIndex = PlayerTotalDistanceSettings.instance.GetPassedLimitIndex(PlayerProfile.instance.TotalScore) + 1;
		for(int i = 0; i < nextLimitIndex; ++i) {
			cells[i].SetState(CompaignMapCell.State.On);
		}
		cells[nextLimitIndex].SetState(CompaignMapCell.State.Active);
		for(int i = nextLimitIndex+1; i < cells.Length; ++i) {
			cells[i].SetState(CompaignMapCell.State.Off);
		}
	}
}
