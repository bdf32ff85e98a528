/*
 * A floating label that drifts down at a quarter of Control.speed and despawns after one second.
 * Lerp clamps its factor, so the label stays white until 0.25 s remain and then fades out.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComboBonus : Entity
{
	const float timeFadeMax = 1f;

	public string text = string.Empty;
	public string prefix = string.Empty;

	float timeFade = timeFadeMax;

	public override void OnEnable()
	{
		base.OnEnable();
		timeFade = timeFadeMax;
	}

	public override Vector3 MoveUpdate()
	{
		timeFade -= Time.fixedDeltaTime;
		Text label = transform.Find("text").GetComponent<Text>();
		label.text = prefix + text;
		label.color = Color.Lerp(Color.clear, Color.white, (timeFade / timeFadeMax) / 0.25f);
		if (timeFade <= 0)
		{
			PoolMaster.Despawn(gameObject);
		}
		return transform.position + Vector3.up * -1f * Control.speed * 0.25f * Time.fixedDeltaTime;
	}
}
