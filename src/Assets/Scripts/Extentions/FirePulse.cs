/*
 * Flickers the sprite's alpha. At random intervals of 0.1 to 0.7 s it starts a pulse that fades in
 * at 2 per second up to full, then fades out at 1 per second until the next pulse.
 */
using UnityEngine;

public class FirePulse : MonoBehaviour
{
	private float time;
	private bool on;

	private void Update()
	{
		Color color = GetComponent<SpriteRenderer>().color;
		if (this.on)
		{
			color.a = Mathf.Clamp01(color.a += Time.deltaTime * 2f);
			if (color.a >= 1f)
			{
				this.on = false;
			}
		}
		else
		{
			color.a = Mathf.Clamp01(color.a -= Time.deltaTime);
		}
		this.time -= Time.deltaTime;
		if (this.time <= 0f)
		{
			this.on = true;
			this.time = Random.Range(0.1f, 0.7f);
		}
		GetComponent<SpriteRenderer>().color = color;
	}
}
