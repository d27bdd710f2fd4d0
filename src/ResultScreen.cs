/*
 * Fills in the result screen each time it is enabled. It shows the run score and top score, picks
 * the best-result or normal layout, and lets ResultScreenButtonManager choose the offer buttons.
 * It also shows progress toward the next total-distance milestone. Restart waits briefly, then
 * restarts gameplay and returns to the main screen through ScreenButton.SetScreen.
 */
using UnityEngine;
using System.Collections;

public class ResultScreen : IScreen {
	[SerializeField]
	[Header("Result score")]
	private GameObject bestResultRoot;

	[SerializeField]
	private GameObject normalResultRoot;

	[SerializeField]
	private UILabel bestScoreOnBestResultLabel;

	[SerializeField]
	private UILabel scoreTxt;

	[SerializeField]
	private FormatLabel topScoreTxt;

	[SerializeField]
	private UIButton restartBtn;

	[SerializeField]
	[Header("Total distance")]
	private GameObject distanceCompleteAllRoot;

	[SerializeField]
	private GameObject distanceNotCompleteRoot;

	[SerializeField]
	private UILabel distanceLabel;

	[SerializeField]
	private UISprite progressSprite;

	[SerializeField]
	private UILabel nameLabel;

	[SerializeField]
	private UILabel remainLabel;

	[SerializeField]
	private UILabel nameNextLabel;

	[SerializeField]
	private UILabel completeLabel;

	[SerializeField]
	private UILabel nextLabel;

	[SerializeField]
	private GameObject[] completeGO;

	[SerializeField]
	private GameObject[] notCompleteGO;

	[SerializeField]
	private ResultScreenButtonManager buttonManager;

	/// <summary>
	/// Format strings read from the labels' design-time text in Awake, before Repaint overwrites
	/// those labels with formatted values.
	/// </summary>
	private string remainTextFormat;

	private string completeTextFormat;

	private string nextTextFormat;

	private void Awake() {
		restartBtn.onClick.Add(new EventDelegate(() => {
			StartCoroutine(WaitAndRestart());
		}));

		// Must run before the first Repaint: once the labels hold formatted text, their original
		// placeholders are gone.
		remainTextFormat = LocaleContainer.Process(remainLabel.text);
		completeTextFormat = LocaleContainer.Process(completeLabel.text);
		nextTextFormat = LocaleContainer.Process(nextLabel.text);
	}

	/// <summary>
	/// The 0.3 s delay happens before the restart; a click during that wait starts a second
	/// coroutine, so two restarts are queued.
	/// </summary>
	private IEnumerator WaitAndRestart() {
		yield return new WaitForSeconds(0.3f);
		ScreenButton.SetScreen(ScreenType.MainAndRestart);
	}

	private void OnEnable() {
		Repaint();
	}

	/// <summary>
	/// Runs on every enable, so the values come from the run that just ended. The top button row is
	/// offered only when the run is not a new best.
	/// </summary>
	private void Repaint() {
		int score = GamePlay.score;
		bool isBestResult = GamePlay.isBestResult;
		string topScore = SingletonMonoBehaviour<PlayerProfile>.instance.TopScore.ToString();
		if (isBestResult) {
			SoundManager.instance.PlaySfx2D(SoundEffect.MenuNewBestAppear);
			SoundManager.instance.PlaySfx2D(SoundEffect.MenuClickShare);
		}
		bestResultRoot.SetActive(isBestResult);
		normalResultRoot.SetActive(!isBestResult);
		scoreTxt.text = score.ToString();
		topScoreTxt.text = topScore;
		bestScoreOnBestResultLabel.text = topScore;
		// Passing false hides the top row on a best result; the manager then lets the share button
		// carry the highlight.
		buttonManager.ActivateTopButton(!isBestResult);
		RepaintTotalDistance();
	}

	/// <summary>
	/// When every milestone is done, only the completed layout is shown and no labels are updated.
	/// Otherwise it compares the milestone state before this run (total minus run score) with the
	/// state after it.
	/// </summary>
	private void RepaintTotalDistance() {
		bool isAllComplete = SingletonMonoBehaviour<PlayerTotalDistanceSettings>.instance.isAllComplete(SingletonMonoBehaviour<PlayerProfile>.instance.TotalScore);
		distanceCompleteAllRoot.SetActive(isAllComplete);
		distanceNotCompleteRoot.SetActive(!isAllComplete);
		if (!isAllComplete) {
			ScoreInfo scoreInfoBefore = new ScoreInfo(SingletonMonoBehaviour<PlayerProfile>.instance.TotalScore - GamePlay.score);
			ScoreInfo scoreInfoAfter = new ScoreInfo(SingletonMonoBehaviour<PlayerProfile>.instance.TotalScore);
			// True when this run crossed a milestone. For example, if the settings give a limit of
			// 1000 for a total of 900 and 2000 for 1200, a 300-point run ending at 1200 sets
			// active, the label reads "1200/2000" and 800 remain.
			bool active = !(scoreInfoBefore.scoreLimit == scoreInfoAfter.scoreLimit);
			for (int i = 0; i < completeGO.Length; i++) {
				completeGO[i].SetActive(active);
			}
			for (int j = 0; j < notCompleteGO.Length; j++) {
				notCompleteGO[j].SetActive(!active);
			}
			nameLabel.text = scoreInfoBefore.limitName;
			remainLabel.text = string.Format(remainTextFormat, scoreInfoAfter.remainScore);
			completeLabel.text = string.Format(completeTextFormat, scoreInfoBefore.limitNextName);
			nextLabel.text = string.Format(nextTextFormat, scoreInfoAfter.limitNextName);
			nameNextLabel.text = scoreInfoBefore.limitNextName;
			System.Text.StringBuilder stringBuilder = StringBuilderSingleton.NewString();
			stringBuilder.Append(scoreInfoAfter.score);
			stringBuilder.Append("/");
			stringBuilder.Append(scoreInfoAfter.scoreLimit);
			distanceLabel.text = stringBuilder.ToString();
			// The bar is shown full when a milestone was just crossed; otherwise it uses the
			// distance widget's progress value.
			progressSprite.fillAmount = (active ? 1f : WidgetDistance.progress);
		}
	}

	/// <summary>
	/// Snapshot of milestone data for one total score; remainScore is the limit minus the score.
	/// </summary>
	private struct ScoreInfo {
		public readonly int score;
		public readonly int scoreLimit;
		public readonly string limitName;
		public readonly int remainScore;
		public readonly string limitNextName;

		public ScoreInfo(int score) {
			var settings = SingletonMonoBehaviour<PlayerTotalDistanceSettings>.instance;
			this.score = score;
			scoreLimit = settings.GetLimitByDistance(score);
			remainScore = scoreLimit - score;
			limitName = settings.GetCurrentLimitName(score);
			limitNextName = settings.GetNextLimitName(score);
		}
	}
}
