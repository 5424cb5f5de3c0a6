/*
 * Lazily creates a single instance that loads a tutorials XML resource into three parallel maps
 * keyed by zero-based level: texture names, title keys and description keys, each a list with one
 * slot per entry. Callers can read one level's lists. They can also concatenate all stored levels
 * below a level, or those above it up to the latest tutorial that ProgressTracker's story info
 * makes visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Linq;
using System.IO;

public class TutorialManager
{
	
	static TutorialManager sInstance = null;
	public static TutorialManager Instance
	{
		
		get
		{
			
			if( sInstance == null )
			{
				
				sInstance = new TutorialManager();
				
			}
			
			return sInstance;
			
		}
		
	}
	
	/// <summary>
	/// Holds the texture of each entry, by level. The three maps share keys and list lengths, so
	/// index i refers to the same entry in each.
	/// </summary>
	private Dictionary <int, List<string>> mTutorials; 
	private Dictionary <int, List<string>> mTutorialTitle;
	private Dictionary <int, List<string>> mTutorialDescription;
	public string mTutorialXMLPath = "xml/tutorials";

	private TutorialManager()
	{
		load();
	}

	private void load()
	{
		TextAsset xmlFile = (TextAsset) Resources.Load (mTutorialXMLPath);
		MemoryStream stream = new MemoryStream(xmlFile.bytes);
		XDocument doc = XDocument.Load(stream);
		mTutorials = new Dictionary<int, List<string>>();
		mTutorialTitle = new Dictionary<int, List<string>>();
		mTutorialDescription = new Dictionary<int, List<string>>();
		int  level = 0;
		int count = 0;
		foreach (XElement listElement in doc.Elements())
		{
			if (listElement.Name == "tutorialList")
			{
				foreach (XElement tutorialElement in listElement.Elements())
				{
					if (tutorialElement.Name == "tutorial")
					{
						foreach (XAttribute attribute in tutorialElement.Attributes())
						{
							if (attribute.Name == "level")
							{
								// The XML level is one-based, so a tutorial with level "1" is
								// stored under key 0.
								level = Convert.ToInt32(attribute.Value) - 1;
							}
						}
						mTutorials.Add(level, new List<string>());
						mTutorialTitle.Add(level, new List<string>());
						mTutorialDescription.Add(level, new List<string>());
						count = 0;
						foreach (XElement entryElement in tutorialElement.Elements())
						{
							// Every child element gets an empty slot in all three lists, including
							// elements not named tutorialEntry, so indices stay aligned and absent
							// attributes stay empty strings.
							mTutorials[level].Add(string.Empty);
							mTutorialTitle[level].Add(string.Empty);
							mTutorialDescription[level].Add(string.Empty);
							if (entryElement.Name == "tutorialEntry")
							{
								foreach (XAttribute attribute in entryElement.Attributes())
								{
									if (attribute.Name == "text")
									{
										mTutorialDescription[level][count] = attribute.Value;
									}
									else if (attribute.Name == "title")
									{
										mTutorialTitle[level][count] = attribute.Value;
									}
									else if (attribute.Name == "texture")
									{
										mTutorials[level][count] = attribute.Value;
									}
								}
							}
							count++;
						}
					}
				}
			}
		}
	}

	public bool HasTutorial(int level)
	{
		if (mTutorials.ContainsKey(level))
		{
			return true;
		}
		return false;
	}

	public List<string> GetTutorialPanels(int level)
	{
		if (HasTutorial(level))
		{
			return mTutorials[level];
		}
		return null;
	}

	public List<string> GetTutorialTitle(int level)
	{
		if (HasTutorial(level))
		{
			return mTutorialTitle[level];
		}
		return null;
	}

	public List<string> GetTutorialDescription(int level)
	{
		if (HasTutorial(level))
		{
			return mTutorialDescription[level];
		}
		return null;
	}

	/// <summary>
	/// Concatenates the panels of each stored level below level, in ascending order. For example,
	/// with tutorials at 0 and 2, level 3 yields the entries of 0 and then those of 2. The result
	/// is a new list, so callers may extend it.
	/// </summary>
	public List<string> GetTutorialPanelsBefore(int level)
	{
		List<string> before = new List<string>();
		for (int i = 0; i < level; i++)
		{
			if (HasTutorial(i))
			{
				before.AddRange(mTutorials[i]);
			}
		}
		if (before.Count > 0)
		{
			return before;
		}
		return new List<string>();
	}

	public List<string> GetTutorialTitlesBefore(int level)
	{
		List<string> before = new List<string>();
		for (int i = 0; i < level; i++)
		{
			if (HasTutorial(i))
			{
				before.AddRange(mTutorialTitle[i]);
			}
		}
		if (before.Count > 0)
		{
			return before;
		}
		return new List<string>();
	}

	public List<string> GetTutorialDescriptionsBefore(int level)
	{
		List<string> before = new List<string>();
		for (int i = 0; i < level; i++)
		{
			if (HasTutorial(i))
			{
				before.AddRange(mTutorialDescription[i]);
			}
		}
		if (before.Count > 0)
		{
			return before;
		}
		return new List<string>();
	}

	public List<string> GetTutorialPanelsAfter(int level)
	{
		// The upper bound is the latest visible tutorial at or below the last level, so tutorials
		// past that point are left out. Levels after the given one, up to that bound, are appended
		// in order.
		int maxTutorial = GetLatestTutorial(ProgressTracker.Instance.TotalLevels - 1);
		List<string> after = new List<string>();
		for (int i = level + 1; i <= maxTutorial; i++)
		{
			if (HasTutorial(i))
			{
				after.AddRange(mTutorials[i]);
			}
		}
		if (after.Count > 0)
		{
			return after;
		}
		return new List<string>();
	}

	public List<string> GetTutorialTitlesAfter(int level)
	{
		int maxTutorial = GetLatestTutorial(ProgressTracker.Instance.TotalLevels - 1);
		List<string> after = new List<string>();
		for (int i = level + 1; i <= maxTutorial; i++)
		{
			if (HasTutorial(i))
			{
				after.AddRange(mTutorialTitle[i]);
			}
		}
		if (after.Count > 0)
		{
			return after;
		}
		return new List<string>();
	}

	public List<string> GetTutorialDescriptionsAfter(int level)
	{
		int maxTutorial = GetLatestTutorial(ProgressTracker.Instance.TotalLevels - 1);
		List<string> after = new List<string>();
		for (int i = level + 1; i <= maxTutorial; i++)
		{
			if (HasTutorial(i))
			{
				after.AddRange(mTutorialDescription[i]);
			}
		}
		if (after.Count > 0)
		{
			return after;
		}
		return new List<string>();
	}

	/// <summary>
	/// Scans downward from level for the first stored tutorial whose story entry is unlocked and
	/// not in its first run. For example, with tutorials at 1 and 4 where 4 is still first-run,
	/// level 5 returns 1. Falls back to 0 when no level qualifies.
	/// </summary>
	public int GetLatestTutorial(int level)
	{
		for (int i = level; i >= 0; i--)
		{
			if (HasTutorial(i) && !ProgressTracker.Instance.StoryInfo[i].Locked && !ProgressTracker.Instance.StoryInfo[i].FirstRun)
			{
				return i;
			}
		}
		return 0;
	}
}
