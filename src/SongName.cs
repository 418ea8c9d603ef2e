/*
 * Song identifiers: None, then title, intro, one per planet, outro and rainbow tracks.
 */
using UnityEngine;

public enum SongName
{
  None,

  Title,
  Intro,
  Pluto,
  Neptune,
  Uranus,
  Jupiter,
  Saturn,
  Mars,
  Earth,
  Venus,
  Mercury,
  Sun,
  Outro,
  Rainbow
}
