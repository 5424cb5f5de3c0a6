/*
 * Achievement flags, one bit each, so an unlocked set fits in one int; ACHIEVEMENT_MAX is the bit
 * just past STAR_PERFORMER.
 */
using UnityEngine;

public enum Achievements
{
  NONE = 0,
  STAR_DREAMER = 1 << 0,
  PERFECT_RUNNER = 1 << 1,
  OVER_THE_TOP = 1 << 2,
  LIFE_SAVER = 1 << 3,
  UP_THE_TEMPO = 1 << 4,
  FLAWLESS_RUN = 1 << 5,
  SUPERSTAR = 1 << 6,
  ELITE_MISSION = 1 << 7,
  ROCKET_RODEO = 1 << 8,
  TOP_PERFORMER = 1 << 9,
  ACE_PERFORMER = 1 << 10,
  STAR_PERFORMER = 1 << 11,
  ACHIEVEMENT_MAX = 1 << 12
}
