/*
 * Transform hierarchy helpers. CopyState mirrors child transforms and/or active flags from one
 * hierarchy onto another with the same shape. GetAllChilds gathers every component of a type from
 * an object and all its descendants.
 */
using System.Collections.Generic;
using UnityEngine;

public static class PrefabHelper {

	/// <summary>
	/// Values are bit flags, so modes combine with OR, for example 3 copies both.
	/// </summary>
	public enum CopyMode
	{
		TRANSFORM = 1 << 0,
		ACTIVE = 1 << 1
	}

	public static void CopyState(this Transform trans, Transform otherTrans, uint mode = (uint)CopyMode.TRANSFORM)
	{
		int currentTransAmount = trans.childCount;
		int amount = otherTrans.childCount;
		// Children are matched by index, so any level where the child counts differ is left
		// untouched along with everything below it.
		if (currentTransAmount != amount) {
			return;
		}

		for (int i = 0; i < currentTransAmount; i++) {
			Transform childTrans = trans.GetChild(i);
			Transform childOtherTrans = otherTrans.GetChild(i);
			if ((mode & ((uint)CopyMode.TRANSFORM))!=0) {
				childTrans.localPosition = childOtherTrans.localPosition;
				childTrans.localRotation = childOtherTrans.localRotation;
				childTrans.localScale = childOtherTrans.localScale;
			}
			if ((mode & ((uint)CopyMode.ACTIVE))!=0) {
				childTrans.gameObject.SetActive(childOtherTrans.gameObject.activeSelf);
			}

			// Recursion copies the whole subtree; a count mismatch deeper down only stops that
			// branch.
			CopyState(childTrans, childOtherTrans, mode);
		}
	}
		
	/// <summary>
	/// The walk is depth-first: a node's component is added before those of its children, and the
	/// starting object itself is included.
	/// </summary>
	private static void ProcessChild<T>(Transform aObj, ref List<T> aList) where T : Component
	{
		// Get Component from the object
		var comp = aObj.GetComponent<T>() ;
		// Add the component to the list if it is not nulls
		if (comp != null) aList.Add(comp) ;
		// Process all the children
		foreach( Transform child in aObj )
			ProcessChild<T>(child, ref aList) ;
	}

	public static T[] GetAllChilds<T>(this Transform aObj) where T : Component
	{
		List<T> list = new List<T>();
		ProcessChild<T>(aObj, ref list) ;
		return list.ToArray();
	}

	public static T[] GetAllChilds<T>(this GameObject aObj) where T : Component
	{
		List<T> list = new List<T>();
		ProcessChild<T>(aObj.transform, ref list) ;
		return list.ToArray();
	}
}
