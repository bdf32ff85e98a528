/*
 * Jitters the local position around zero. DoShake sets a level that falls by one per second, and
 * the jitter radius is 0.5 times that level capped at 1. Start publishes the instance for global
 * calls.
 */
using UnityEngine;



public class Shake : MonoBehaviour
{
	public static Shake instance;
	float shake = 0f;
	float continuousShake = 0f;
	float shakeAmount = 0.5f;
	float decreaseFactor = 1;

	void Start(){
		instance = this;
	}

	/// <summary>
	/// Keeps the larger level, so a weaker request never cuts a stronger shake short.
	/// </summary>
	public void DoShake(float _amount){
		if(shake<_amount)
			shake = _amount;
	}

	void Update ()
	{
		if (continuousShake > 0)
		{
			transform.localPosition = Random.insideUnitSphere * continuousShake;
		}

		if (shake > 0)
		{
			transform.localPosition = Random.insideUnitSphere * shakeAmount * Mathf.Clamp01(shake);
			shake -= Time.deltaTime * decreaseFactor;
		}
		else if(continuousShake <= 0)
		{
			shake = 0f;
			transform.localPosition = Vector3.zero;
		}
	}
}
