/*
 * Spins its object about Z at 10 degrees per second.
 */
using UnityEngine;

public class BrilloFX : MonoBehaviour
{
	private void Update()
	{
		base.transform.Rotate(0f, 0f, 10f * Time.deltaTime);
	}
}
