using UnityEngine;

[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteOnOS : MonoBehaviour
{
	public string m_iOSName;
	public string m_androidName;
	
	void Start()
	{
		string spriteName = string.Empty;
		
		spriteName = m_androidName;
		
		if (string.IsNullOrEmpty(spriteName) == false)
		{
			// The sprite is only replaced when m_androidName holds a non-empty name.
			GetComponent<tk2dSprite>().SetSprite(spriteName);
		}
	}
	
}
