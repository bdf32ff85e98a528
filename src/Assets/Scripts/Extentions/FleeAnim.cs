/*
 * Drives the flee sequence and publishes a static merge level. Flee starts the luci_flee clip,
 * spawns a cinematic portal under the "portal" child and starts a 10 s timer. Update sets merge to
 * 0.5 for the first 1.5 s and to 1 after that, drops it to 0 when the timer ends, and ends the
 * timer early if the portal object is gone.
 */
using UnityEngine;

public class FleeAnim : MonoBehaviour
{
	public GameObject portal;

	public static float merge;

	private float fleeTime;

	private GameObject spawnedPortal;

	public static FleeAnim instance = null;

	private void Awake()
	{
		FleeAnim.instance = this;
	}

	public void Flee()
	{
		base.transform.GetComponent<Animator>().Play("luci_flee", 0, 0f);
		this.fleeTime = 10f;
		GameObject spawned = PoolMaster.SpawnReference("Entities", portal.name, base.transform.Find("portal").transform.position, base.transform.Find("portal").transform.rotation);
		spawned.GetComponent<Portal>().cinematic = true;
		spawned.transform.parent = base.transform.Find("portal");
		spawned.transform.localScale = Vector3.one;
		this.spawnedPortal = spawned;
	}

	public void SpawnPortal()
	{
	}

	private void Update()
	{
		if (this.fleeTime > 0f)
		{
			this.fleeTime -= Time.deltaTime;
			FleeAnim.merge = 0.5f;
			if (this.fleeTime < 8.5f)
			{
				FleeAnim.merge = 1f;
			}
			if (!this.spawnedPortal)
			{
				this.fleeTime = 0f;
			}
		}
		else
		{
			FleeAnim.merge = 0f;
		}
	}
}
