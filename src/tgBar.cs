/*
 * Shows an int as an Image fill: Set or Add change current, then Upd clamps it to 0..max and sets
 * fillAmount to current/max.
 */
using UnityEngine;
using UnityEngine.UI;

public class tgBar : MonoBehaviour
{
	Image img;
	public int current=100;
	public int max=100;
	float f;

	void Awake ()
	{
		img=GetComponent<Image>();
	}

	public void Upd ()
	{
		if (current > max) {
			current = max;
		} else if (current < 0) {
			current = 0;
		}

		img.fillAmount = (float)current / max;
	}

	public void Set (int x)
	{
		current = x;
		Upd ();
	}
	
	public void Add (int x)
	{
		current+= x;
		Upd ();
	}
}
