/*
 * Extension helpers on Unity Transform for resetting a local pose, copying poses, destroying
 * children and finding descendants by name or tag. Reset is the shared step: SetParentReset and
 * ResetOnlyParent call it, and C.ArrangeChilds uses it too. Both finders search depth-first and
 * return the first match.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using com.zalrenix.dalretro.util;
 
public static class ExtensionMethods {
     
	public static void SetParentReset(this Transform transform, Transform parent)
	{
		
		// Passing false keeps the local values instead of the world pose. Reset then zeroes them,
		// so the object sits exactly at the parent's origin.
		transform.SetParent(parent,false);
		transform.Reset();
		
	}
		
		
	public static void Reset(this Transform transform)
	{
		
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		
	}

	public static void ResetOnlyParent(this Transform transform)
	{
		List<Transform> childList = new List<Transform>();
		int childCount = transform.childCount;
		for (int i=0; i<childCount; i++) {
			
			// Detaching a child removes it from the list and shifts the rest down, so index 0
			// always yields the next remaining child. Passing true keeps each child's world pose
			// while the parent is reset.
			Transform child = transform.GetChild(0);
			child.SetParent(null,true);
			childList.Add(child);
		}
		
		transform.Reset ();
		
		foreach (Transform child in childList) {
			
			// Reattaching with true keeps the world pose, so the children stay where they were and
			// only the parent's local pose changes.
			child.SetParent(transform,true);
		}
		
	}	
	
	/// <summary>
	/// Resets the transform entirely after setting info
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="wInfo">application info.</param>
	public static void SetWorldInfo(this Transform transform, WorldInfo  wInfo)
	{
		
		transform.localPosition = wInfo.position;
		// Position and scale are set in local space, but rotation is set in world space.
		transform.rotation = wInfo.rotation;
		transform.localScale = wInfo.scaling;
	}
	
	/// <summary>
	/// Copies the position,rotation ,localscale from target to parent object transform. 
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="target">Target. The transform you want to copy</param>
	public static void CopyAll(this Transform transform, Transform target)
	{
		transform.position = target.position;
		transform.rotation = target.rotation;
		transform.localScale = target.localScale;
	}
	
	public static void DestroyChildChilds(this Transform transform)
	{
		
		// Direct children are kept; only their own children are destroyed.
		foreach (Transform child in transform) {
			
			child.DestroyChilds();
		}
		
	}	
	
	public static void DestroyChilds(this Transform transform)
	{
		int childs = transform.childCount;
		
		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// unchanged while this loop runs.
		for (int i=0; i<childs; i++) {
			
			UnityEngine.Object.Destroy (transform.GetChild(i).gameObject);
		}
	}
	
	public static Transform GetFromChilds(this Transform transform,string name )
	{
		
		// Preorder depth-first search: a child is checked before its subtree, and the transform
		// itself is never compared. Returns null when nothing matches.
		foreach (Transform child in transform) {
			
			if (child.name.Equals (name)) {
				return child;
			} else if (child.childCount > 0) {
				
				Transform tempTransform = child.GetFromChilds (name);
				
				if (tempTransform != null){
					
					return tempTransform;
				}
			}		
			
		}
		
		return null;
	}
	
	public static Transform GetTagChild(this Transform transform,string tag)
	{
		
		foreach (Transform child in transform) {
			
			// Same depth-first search as GetFromChilds, but it compares tags instead of names.
			if (child.tag.Equals(tag)) {
				return child;
			} 
			else if(child.childCount > 0)
			{
				Transform tempChild = child.GetTagChild(tag);
				if(tempChild != null)
				{
					return tempChild;
				}
			}
			
			
				}
		return null;
	}
	
	
	
	
}
