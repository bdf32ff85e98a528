/*
 * Every frame, also in edit mode, writes col into the particle material's _TintColor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetParticlesColor : MonoBehaviour
{
	public Color col;

	void Update () {
		GetComponent<ParticleSystem> ().GetComponent<Renderer>().material.SetColor ("_TintColor",col);
	}
}
