/*
 * Spawns a decorative sprite that falls down the screen with a random speed, size, tilt, tint and
 * sideways drift, usually starting at alternate screen edges. OnEnable draws one random value,
 * kept within 0.5 of the previous prop's value, and reuses it for speed, scale and sorting order,
 * so these three vary together. MoveUpdate, run by the base Entity each fixed step, moves the prop
 * down and sideways and holds it still while the player is dead.
 */
using UnityEngine;

public class Prop : Entity
{
	public Vector2 speedVar = Vector2.one;
	public float minAngle;
	public float maxAngle;
	public float minScale;
	public float maxScale;
	public Color colorVar1 = Color.white;
	public Color colorVar2 = Color.white;
	public Vector2 alphaVar = Vector2.one;

	public bool fullSet = false;

	public bool vertical = false;

	public bool fullwidth = false;

	private const float propSpeed = 2f;

	private float hSpeed = 0;

	public Vector2 hSpeedVar = Vector2.zero;

	private static bool side;

	private static float lastRan;
	private float speedSel = 1f;

	private void OnEnable()
	{
		// Sets the despawn height to -12, below the base default of -7.7.
		ExtendFinal(-12f);
		float value;

		// Redraws until the value is within 0.5 of lastRan; for example, after 0.9 only values of
		// 0.4 or more are accepted.
		for (value = Random.value; Mathf.Abs(value - lastRan) > 0.5f; value = Random.value)
		{
		}

		lastRan = value;
		this.speedSel = Mathf.Lerp(this.speedVar.x, this.speedVar.y, value);
		// Reads the shared side before toggling it. Only ordinary props toggle it, so consecutive
		// ordinary props alternate edges while full-width and fullSet props leave the alternation
		// alone.
		bool onRight = Prop.side;
		if (!fullwidth && !fullSet)
		{
			Prop.side = !Prop.side;
		}
		// An x scale of -1 mirrors right-side props. Full-width props are scaled by aspect /
		// 0.5625, so an aspect of 0.75 gives about 1.33.
		base.transform.localScale = new Vector3((!onRight) ? 1f : -1f, (!vertical) ? 1f : ((Random.value > 0.5f) ? 1f : -1f), 1f) * Mathf.Lerp(this.minScale, this.maxScale, value) * ((!fullwidth) ? 1f : (Camera.main.aspect / 0.5625f));
		base.transform.rotation = Quaternion.Euler(0f, 0f, Random.Range(this.minAngle, this.maxAngle));
		base.transform.position = new Vector3((onRight ? 1f : -1f) * Control.limit, base.transform.position.y, 0f);

		if (fullSet)
			base.transform.position = new Vector3(Random.Range(-1f, 1f) * Control.limit, base.transform.position.y, 0f);

		// The sign makes the drift point inward: right-side props drift left and left-side props
		// drift right.
		this.hSpeed = Random.Range(this.hSpeedVar.x, this.hSpeedVar.y) * (onRight ? -1f : 1f);
		Color color = Color.Lerp(this.colorVar1, this.colorVar2, Random.value);
		base.GetComponent<SpriteRenderer>().color = new Color(color.r, color.g, color.b, Random.Range(this.alphaVar.x, this.alphaVar.y));
		base.GetComponent<SpriteRenderer>().sortingOrder = 4 + Mathf.RoundToInt(Mathf.Lerp(0f, 1000f, value));
	}

	public override Vector3 MoveUpdate()
	{
		if (Control.dead)
		{
			return base.transform.position;
		}

		Vector3 newPos = base.transform.position;
		newPos += Vector3.up * -1f * propSpeed * this.speedSel * Time.fixedDeltaTime * Control.globalMult;
		newPos += Vector3.right * this.hSpeed * Time.fixedDeltaTime * Control.globalMult;

		return newPos;
	}
}
