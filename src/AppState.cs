/*
 * Stages in play order: title, Pluto, then a bridge before each inner planet, then the ending.
 */
using UnityEngine;

public enum AppState
{
  Title,
  Pluto,
  NeptuneBridge,
  Neptune,
  UranusBridge,
  Uranus,
  SaturnBridge,
  Saturn,
  JupiterBridge,
  Jupiter,
  MarsBridge,
  Mars,
  EarthBridge,
  Earth,
  VenusBridge,
  Venus,
  MercuryBridge,
  Mercury,
  SunBridge,
  Sun,
  Ending
}
