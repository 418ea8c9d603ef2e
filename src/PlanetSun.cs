/*
 * Spins four sun layers about the z axis each frame, each at its own rate in degrees per second,
 * so they drift against each other.
 */
using UnityEngine;

public class PlanetSun : MonoBehaviour
{
  public GameObject body;
  public GameObject black;
  public GameObject orange;
  public GameObject white;

  float deltaTime { get { return Time.deltaTime; } }

  /// <summary>
  /// Black turns opposite to the body; orange and white spin two and four times as fast.
  /// </summary>
  float bodySpeed = 1;
  float blackSpeed = -1;
  float orangeSpeed = 2;
  float whiteSpeed = 4;

  void Update ()
  {
    body.transform.Rotate(Vector3.forward * bodySpeed * deltaTime);
    black.transform.Rotate(Vector3.forward * blackSpeed * deltaTime);
    orange.transform.Rotate(Vector3.forward * orangeSpeed * deltaTime);
    white.transform.Rotate(Vector3.forward * whiteSpeed * deltaTime);
  }
}
