/*
 * Fills a page's title, description and sprite; the sprite name drops the path's first two
 * characters, adds .png and uses backslashes.
 */
using UnityEngine;


public class TutorialPage : MonoBehaviour {
	public tk2dTextMesh mTitle;
	public tk2dTextMesh mDesc;
	public tk2dBaseSprite mSprite;
	
	public void setPageData(string title, string desc, string spriteName)
	{
		spriteName = spriteName.Substring(2) + ".png";
		spriteName = spriteName.Replace( '/', '\\' );
		mTitle.text = title;
		mDesc.text = desc;
		mSprite.SetSprite(spriteName);
	}
}
