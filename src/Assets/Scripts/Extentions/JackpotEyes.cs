/*
 * Jackpot decoration drawn on the Interface layer. It spins at 10 degrees per second, rising to
 * 100 when the wheel's force reaches ±1000 (Lerp clamps beyond that), in opposite directions on
 * each side of the screen. Its grey tint pulses in alpha while the wheel is unblocked and settles
 * to opaque once it is blocked.
 */
using UnityEngine;

public class JackpotEyes : MonoBehaviour
{
	private void Start()
	{
		GetComponent<Renderer>().sortingLayerName = "Interface";
		GetComponent<Renderer>().sortingOrder = 30;
	}

	private void Update()
	{
		float spinSpeed = Mathf.Lerp(10f, 100f, Mathf.Abs(Jackpot.instance.force / 1000f));
		base.transform.rotation = Quaternion.Euler(base.transform.rotation.eulerAngles + new Vector3(0f, 0f, Time.deltaTime * spinSpeed * ((base.transform.position.x >= 0f)? -1f : 1f)));
		
		Color color = Color.grey;
		if (!Jackpot.instance.blocked)
		{
			color.a = Mathf.Lerp(0f, 1f, Mathf.PingPong(Time.timeSinceLevelLoad / 1.5f, 1f));
		}
		else
		{
			color.a = Mathf.Lerp(color.a, 1f, Time.deltaTime);
		}

		GetComponent<Renderer>().material.SetColor("_TintColor", color);
	}
}
