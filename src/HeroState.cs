/*
 * Names the nine states the hero can be in.
 */
using UnityEngine;

public enum HeroState
{
  Invisible,
  DeadIntro,
  Flying,
  Dying,
  Plowing,
  RainbowJet,
  Dead,
  Reviving,
  Shooting
}
