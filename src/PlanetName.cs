/// <summary>
/// Sun is 0 through Pluto 9; SolarSystemPlanet uses this order to set depth.
/// </summary>
public enum PlanetName
{
  Sun,
  Mercury,
  Venus,
  Earth,
  Mars,
  Jupiter,
  Saturn,
  Uranus,
  Neptune,
  Pluto
}
