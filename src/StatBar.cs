/*
 * Shows current over max as a fill fraction and a "current/max" label, redrawn by each setter. A
 * max of zero or below gives an empty fill; for example, 30 of 120 fills 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
	public Image fill;
	public Text text;
	int max = 1;
	int current;

	public void SetMax(int value)
	{
		max = value;
		Show();
	}

	public void SetCurrent(int value)
	{
		current = value;
		Show();
	}

	void Show()
	{
		fill.fillAmount = max > 0 ? (float)current / max : 0;
		text.text = current + "/" + max;
	}
}
