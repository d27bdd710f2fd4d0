/*
 * Runs the free gift flow for the gift model stored in the static giftModel. Tapping the gift area
 * starts the gift animation. When the animation ends or is skipped, the donut counter tweens up to
 * the gift amount and the gift is collected. The animation's last callback hides the donuts and
 * either resumes the play session or opens the result screen. Both tap areas are toggled each
 * frame based on whether the animation is playing and whether a gift is available.
 */
using UnityEngine;

public class FreeGiftScreen : IScreen
{
	[SerializeField] private FreeGiftController2d giftController;
	[SerializeField] private GameObject touchAreaGetGift;
	[SerializeField] private GameObject touchAreaStopAnimation;

	[Header("Donuts")]
	[SerializeField] private GameObject donutsRoot;
	[SerializeField] private GameObject donutsSunlight;
	[SerializeField] private DonutsTweener donutsTweener;

	private bool _inited;
    public static IHaveGift giftModel { get; set; }
	
    private bool isEnableGift
    {
        get { return giftModel.isEnableGift; }
    }

    private int donuts
    {
        get { return giftModel.donutsGift; }
    }

	private void Awake() {

		UIEventListener.Get(touchAreaGetGift).onClick += onTouchAreaGetGiftClick;
		UIEventListener.Get(touchAreaStopAnimation).onClick += go => StopAnimationAndCollectGift();
	}

	private void CollectGift() {
		giftModel.Collect();
	}

	private void Start() {
		_inited = true;
		Repaint();
	}

	private void onFinishedTween()
	{
		ActivateDonutsRoot(false);
		if(GamePlaySession.used) {
			GamePlaySession.Continue();
		} else {
			ScreenController.instance.SelectScreen<ResultScreen>();
		}
	}

	private void onTouchAreaGetGiftClick(GameObject go) {
		if(giftController.isPlaying) {
			Debug.LogError("onTouchAreaGetGiftClick giftController is playing already!!");
			return;
		}
		StartGiftAnimation();
		touchAreaGetGift.SetActive(false);
	}
	
	private void StopAnimationAndCollectGift() {
		giftController.StopAnimation();
		OnFinishPlay(true);
	}
	
	private void StartGiftAnimation() {
		ActivateDonutsRoot(true);
		// With from and to equal, the counter stays fixed at the full amount during the animation;
		// OnFinishPlay later restarts it from zero.
		donutsTweener.value = donuts;
		donutsTweener.from = donuts;
		donutsTweener.to = donuts;
        
		// The first callback counts up and collects the donuts; the second one leaves the screen.
		giftController.Play(donuts, () => OnFinishPlay(), ()=>onFinishedTween());
	}

	private void OnFinishPlay(bool increaceSpeed = false) {
		donutsTweener.tweenFactor = 0.0f;
		donutsTweener.from = 0;
		donutsTweener.to = donuts;
		// Skipping halves the count-up to one second, and ignoreTimeScale keeps it running even
		// when the time scale is zero.
		donutsTweener.duration = increaceSpeed ? 1.0f : 2.0f;
		donutsTweener.ignoreTimeScale = true;
		donutsTweener.onFinished.Clear();
		donutsTweener.PlayForward();		

		CollectGift();
		Repaint();
	}

	private void OnEnable() {
		
		if(_inited) {
			Repaint();
		}
	}

	private void LateUpdate() {
		touchAreaStopAnimation.SetActive(giftController.isPlaying);
		
		if(giftController.isPlaying) {
			return;
		}
		
		// While idle with a gift available, the donuts are hidden and the get-gift area is shown
		// again.
		if(isEnableGift) {
			ActivateDonutsRoot(false);
			Repaint();
		}
	}

	private void Repaint() {
        touchAreaGetGift.SetActive(isEnableGift);
	}

	private void ActivateDonutsRoot(bool activate)
	{
		donutsRoot.SetActive(activate);
		donutsSunlight.SetActive(activate);
	}

    private string ToStringTimer()
    {
        return giftModel.ToStringTimer();
    }
}
