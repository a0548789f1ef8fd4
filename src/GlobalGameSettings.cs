/// <summary>
/// Player settings: text speed, sound effect volume and game speed multipliers, all 1 by default.
/// </summary>
public static class GlobalGameSettings
{
    public static float textSpeedMultiplier = 1f;
    public static float soundEffectVolumeMultiplier = 1f;
    public static float gameSpeedMultiplier = 1f;
}
