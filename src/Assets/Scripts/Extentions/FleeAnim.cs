using UnityEngine;

public class FleeAnim : MonoBehaviour
{
	public GameObject portal;

	public static float merge;

	private float t;

	private GameObject portal2;

	public static FleeAnim instance = null;

	private void Awake()
	{
		FleeAnim.instance = this;
	}

	public void Flee()
	{
		((Component)base.transform).GetComponent<Animator>().Play("luci_flee", 0, 0f);
		this.t = 10f;
		GameObject gameObject = PoolMaster.SpawnReference("Entities", portal.name, ((Component)base.transform.Find("portal")).transform.position, ((Component)base.transform.Find("portal")).transform.rotation);
		gameObject.GetComponent<Portal>().cinematic = true;
		gameObject.transform.parent = base.transform.Find("portal");
		gameObject.transform.localScale = Vector3.one;
		this.portal2 = gameObject;
	}

	public void SpawnPortal()
	{
	}

	private void Update()
	{
		if (this.t > 0f)
		{
			this.t -= Time.deltaTime;
			FleeAnim.merge = 0.5f;
			if (this.t < 8.5f)
			{
				FleeAnim.merge = 1f;
			}
			if (!this.portal2)
			{
				this.t = 0f;
			}
		}
		else
		{
			FleeAnim.merge = 0f;
		}
	}
}
