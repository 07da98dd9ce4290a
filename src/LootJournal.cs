/*
 * Shows recent messages as lines in a Text. Without append the list restarts at the new message;
 * with append it grows, capped at maxLines.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LootJournal : MonoBehaviour
{
	public Image ImageRes;
	public Text text;
	public int maxLines = 5;
	List<string> lines = new List<string>();

	public void AddText(string message, bool append = false)
	{
		if (!append)
		{
			lines.Clear();
		}
		lines.Add(message);
		// Each call adds one line, so dropping the first keeps at most maxLines; e.g. with 5, a
		// sixth appended message drops the oldest.
		if (lines.Count > maxLines)
		{
			lines.RemoveAt(0);
		}
		text.text = string.Join("\n", lines.ToArray());
	}
}
