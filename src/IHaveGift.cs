/// <summary>
/// A gift the free gift screen plays: its donuts, whether it can be taken now, taking it, and the
/// time left until it can.
/// </summary>
public interface IHaveGift
{
    bool isEnableGift { get; }
    int donutsGift { get; }
    void Collect();
    string ToStringTimer();
}
