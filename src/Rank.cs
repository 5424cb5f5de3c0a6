/// <summary>
/// Ranks numbered from LEGEND = 1 through UNKNOWN = 7; zero matches no member.
/// </summary>
public enum Rank
{
  LEGEND = 1,
  MAGNIFICENT,
  AWESOME,
  GREAT,
  ACROBAT,
  NEWBIE,
  UNKNOWN
}
