/*
 * Leaves a trail of fading sprite copies behind its object. While emit is set, it places a copy at
 * the object's position and rotation every ratio seconds, up to copies live at once, reusing
 * hidden copies before creating new children. Each frame, every live copy fades and drifts along
 * dir, and is hidden and queued for reuse once its alpha reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class DashEffect : MonoBehaviour
{
	public static DashEffect instance;

	public int copies = 10;

	public float ratio = 0.03f;

	public Color color = Color.white;

	public bool emit = false;

	public Vector3 dir = Vector3.up * -1;

	private float currentStep;

	private List<SpriteRenderer> instances;

	private List<GameObject> disabledInstances;

	private void Start()
	{
		DashEffect.instance = this;
		this.instances = new List<SpriteRenderer>();
		this.disabledInstances = new List<GameObject>();
	}

	private void Update()
	{
		if (this.emit && this.instances.Count < this.copies)
		{
			this.currentStep -= Time.deltaTime;
			if (this.currentStep <= 0f)
			{
				this.currentStep = this.ratio;
				GameObject copy;
				if (this.disabledInstances.Count <= 0)
				{
					copy = new GameObject();
					copy.transform.SetParent(base.transform);
					copy.transform.localScale = Vector3.one;
					copy.AddComponent<SpriteRenderer>().sprite = base.GetComponent<SpriteRenderer>().sprite;
				}
				else
				{
					copy = this.disabledInstances[0];
					this.disabledInstances.RemoveAt(0);
					copy.SetActive(true);
					copy.GetComponent<SpriteRenderer>().sprite = base.GetComponent<SpriteRenderer>().sprite;
				}
				copy.transform.position = base.transform.position;
				copy.transform.rotation = base.transform.rotation;
				copy.GetComponent<SpriteRenderer>().color = this.color;
				this.instances.Add(copy.GetComponent<SpriteRenderer>());
			}
		}
		for (int i = this.instances.Count - 1; i >= 0; i--)
		{
			SpriteRenderer spriteRenderer = this.instances[i];
			Color color = spriteRenderer.color;
			// Alpha is normalized against color.a and falls by 1 over ratio × (copies - 1)
			// seconds, so 0.03 × 9 = 0.27 s for the defaults.
			float alpha = color.a * (1f / this.color.a);
			alpha -= Time.deltaTime / this.ratio / (float)(this.copies - 1);
			if (alpha <= 0f)
			{
				this.instances.Remove(spriteRenderer);
				this.disabledInstances.Add(spriteRenderer.gameObject);
				spriteRenderer.gameObject.SetActive(false);
			}
			else
			{
				// Converts the normalized alpha back to the real scale before storing it.
				color.a = alpha / (1f / this.color.a);
				spriteRenderer.color = color;
				spriteRenderer.gameObject.transform.position += this.dir * Time.deltaTime;
			}
		}
	}

	private void OnDestroy()
	{
		if (this.instances != null)
		{
			for (int i = this.instances.Count - 1; i >= 0; i--)
			{
				GameObject copy = this.instances[i].gameObject;
				this.instances.RemoveAt(i);
				Object.Destroy(copy);
			}
		}
	}
}
