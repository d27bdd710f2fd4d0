/*
 * Win-prize option that opens the slot machine screen, and keeps its icon animator's donuts
 * parameter in step with the donut count each frame.
 */
using UnityEngine;

public class ResultScreenButtonWinPrize : ResultScreenButton {
    [SerializeField]
    private Animator iconAnimator;

    /// <summary>
    /// Requires enough donuts. After that, either a named required car that is still locked, or any
    /// car locked for the quiz, makes the option available.
    /// </summary>
    public override bool isEnable {
        get {
            if(!PlayerPrize.isEnoughDonuts)
                return false;
            if(!string.IsNullOrEmpty(PlayerPrize.needOpenCar) && SingletonMonoBehaviour<PlayerProfile>.instance.IsCarLocked(PlayerPrize.needOpenCar))
                return true;
            return SingletonMonoBehaviour<PlayerProfile>.instance.NumLockedCarsForQuiz() > 0;
        }
    }

    public override ButtonType type {
        get { return ButtonType.WinPrize; }
    }

    public override void OnClick() {
        SingletonMonoBehaviour<ScreenController>.instance.SelectScreen<SlotMachineScreen>();
    }

    public override void OnSkip() {
        
    }

    void Update()
    {
        if (iconAnimator)
        {
            iconAnimator.SetInteger("donuts", PlayerPrize.donutsForPrize);
        }
    }
}
