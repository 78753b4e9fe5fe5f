/// <summary>
/// 武器的属性加成
/// </summary>
public static class WeaponMananger
{
    /// <summary>
    /// 每局开始，加成归零
    /// </summary>
    public static void PlayerAddDataSetUpReset()
    {
        // Both values live on the GameManager singleton.
        MonoSingleton<GameManager>.Instance.weaponAddition = 0;
        // Resets the player's wind resistance bonus as well.
        MonoSingleton<GameManager>.Instance.PlayerAddData1.ResistWindPower = 0;
    }
}
