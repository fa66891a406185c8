/// <summary>
/// Five named modes and then none, numbered 0 to 5 in declaration order.
/// </summary>
public enum RewardMode
{
    Circut,
    Checkpoints,
    LapKnockout,
    SpeedTrap,
    TimeTrial,
    none
}
