// Stand-in for the Unity wiki "Popup" list script (not shipped here): an IMGUI button that opens a list of entries to pick from.
using UnityEngine;

public class Popup
{
	// The button toggles the list; while it is shown, one button per entry picks it, closes the list and returns true.
	public static bool List(Rect position, ref bool showList, ref int listEntry, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
	{
		if (GUI.Button(position, buttonContent))
			showList = !showList;
		if (!showList) return false;
		for (int i = 0; i < listContent.Length; i++)
		{
			var entryRect = new Rect(position.x, position.y + position.height * (i + 1), position.width, position.height);
			if (GUI.Button(entryRect, listContent[i]))
			{
				listEntry = i;
				showList = false;
				return true;
			}
		}
		return false;
	}
}
