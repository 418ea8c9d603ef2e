/// <summary>
/// The play space, in MathHelper's depths. Near is the hero's plane (z -8.7), whose band
/// HeroController clamps to; far is the plane at z 15 that bullets aim into and enemies come from.
/// The lane is MAX_X either side of the centre.
/// </summary>
public static class Constants
{
  public const float NEAR_FLOOR = 0.5f;
  public const float NEAR_CEILING = 1.55f;
  public const float NEAR_MAX_X = 3f;

  public const float FAR_FLOOR = 0.5f;
  public const float FAR_CEILING = 7f;
  public const float FAR_MAX_X = 3f;

  /// <summary>
  /// The rainbow-bridge levels are the scenes named "...Bridge".
  /// </summary>
  public static bool IsBridgeLevel (string levelName)
  {
    return levelName.EndsWith("Bridge");
  }
}
