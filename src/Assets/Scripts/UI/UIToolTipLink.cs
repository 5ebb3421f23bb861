using UnityEngine;

/// <summary>
/// Required for tooltips. Create a canvas group and tie it to this script.
/// </summary>
public class UIToolTipLink : MonoBehaviour
{
	/// <summary>
	/// Only holds the group; this class never reads it itself.
	/// </summary>
	public CanvasGroup ToolTipCanvasGroup;
}
