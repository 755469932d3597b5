namespace slotgame.toolkit
{
    /// <summary>
    /// The steps of a spin; a spin starts only from ReadyForSpin, which Init also names.
    /// </summary>
    public enum SlotWorkFlow
    {
        ReadyForSpin,
        Init = ReadyForSpin,
        Spinning,
        Idel,
        SettleWin,
        ApplyFeature,
        ApplySpinningFeature,
        DecideMultiplyWheel,
        SettleBalance,
        DecideSwitchMode
    }
}
