/// <summary>
/// FruitWindow messages: 1 names the prize (WeaponUnlockWindow), 2 the weapon to leave out
/// (MainWindow).
/// </summary>
public enum MsgID
{
    Msg_Fruit_RewardId = 1,
    Msg_Fruit_InvalidRewardId = 2
}
