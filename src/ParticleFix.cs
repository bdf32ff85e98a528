/*
 * Empty MonoBehaviour: its constructor, Start and Update do nothing.
 */
using UnityEngine;

public class ParticleFix : MonoBehaviour
{
	public ParticleFix()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
