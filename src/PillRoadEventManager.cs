/// <summary>
/// Road event whose only action is the pill warning sound and widget; starting and stopping do
/// nothing.
/// </summary>
public class PillRoadEventManager : RoadEventManagerAbstract
{
    protected override void OnEventStart()
    {

    }

	protected override void OnEventStoped ()
	{

	}

    protected override void OnWarningMessage()
    {
        SingletonMonoBehaviour<SoundManager>.instance.PlaySfx2D(SoundEffect.WarningPill, false);
        WidgetWarning.Show(WidgetWarningType.Pill);
    }
}
