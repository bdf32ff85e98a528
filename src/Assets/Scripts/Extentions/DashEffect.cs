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
				GameObject gameObject;
				if (this.disabledInstances.Count <= 0)
				{
					gameObject = new GameObject();
					gameObject.transform.SetParent(base.transform);
					gameObject.transform.localScale = Vector3.one;
					gameObject.AddComponent<SpriteRenderer>().sprite = base.GetComponent<SpriteRenderer>().sprite;
				}
				else
				{
					gameObject = this.disabledInstances[0];
					this.disabledInstances.RemoveAt(0);
					gameObject.SetActive(true);
					gameObject.GetComponent<SpriteRenderer>().sprite = base.GetComponent<SpriteRenderer>().sprite;
				}
				gameObject.transform.position = base.transform.position;
				gameObject.transform.rotation = base.transform.rotation;
				gameObject.GetComponent<SpriteRenderer>().color = this.color;
				this.instances.Add(gameObject.GetComponent<SpriteRenderer>());
			}
		}
		for (int i = this.instances.Count - 1; i >= 0; i--)
		{
			SpriteRenderer spriteRenderer = this.instances[i];
			Color color = spriteRenderer.color;
			float num = color.a * (1f / this.color.a);
			num -= Time.deltaTime / this.ratio / (float)(this.copies - 1);
			if (num <= 0f)
			{
				this.instances.Remove(spriteRenderer);
				this.disabledInstances.Add(spriteRenderer.gameObject);
				spriteRenderer.gameObject.SetActive(false);
			}
			else
			{
				color.a = num / (1f / this.color.a);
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
				GameObject gameObject = this.instances[i].gameObject;
				this.instances.RemoveAt(i);
				Object.Destroy(gameObject);
			}
		}
	}
}
