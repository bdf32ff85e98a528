/*
 * Deactivates its object once its particle system has no live particles.
 */
using UnityEngine;

public class DeactivateAfter : MonoBehaviour
{
	private void Update()
	{
		if (!GetComponent<ParticleSystem>().IsAlive())
		{
			base.gameObject.SetActive(false);
		}
	}
}
