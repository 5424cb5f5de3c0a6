/*
 * Player ability flags, one bit each, so several can combine with bitwise OR.
 */
using UnityEngine;

public enum AbilityType
{
  NONE = 0,
  DASH = 1 << 0,
  DASH_UP = 1 << 1,
  WALL_RUN = 1 << 2,
  NUDGE = 1 << 3,
  GRABBER_CHANGE_DIR = 1 << 4
}
