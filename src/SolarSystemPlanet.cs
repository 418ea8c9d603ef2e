/*
 * Places each planet along z by its order from the Sun, keeping its x and y.
 */
using UnityEngine;

public class SolarSystemPlanet : MonoBehaviour
{
  const float baseOffset = 50;
  const float interOffset = 100;

  public PlanetName planetName;

  void Awake ()
  {
    float x;
    float y;
    float z;

    x = transform.position.x;
    y = transform.position.y;
    // Neptune, value 8, lands at -50 - 800 = -850; without the check below the Sun would sit at
    // -50.
    z = -baseOffset - interOffset * (int)planetName;
    if(planetName == PlanetName.Sun)
    {
      z = 0;
    }

    transform.position = new Vector3(x, y, z);
  }

}
