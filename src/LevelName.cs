/// <summary>
/// Scene names of the planet levels, as AppState names them.
/// </summary>
public static class LevelName
{
  public const string Pluto = "Pluto";
  public const string Neptune = "Neptune";
  public const string Uranus = "Uranus";
  public const string Saturn = "Saturn";
  public const string Jupiter = "Jupiter";
  public const string Mars = "Mars";
  public const string Earth = "Earth";
  public const string Venus = "Venus";
  public const string Mercury = "Mercury";
  public const string Sun = "Sun";
}
