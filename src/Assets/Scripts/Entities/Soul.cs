/*
 * A collectible worth souls that falls like any Entity until the player, a pet or a picker touches
 * it. Pick marks it, resolves its streak, chooses a sound by value and shows a "+N" popup for
 * values of 5 or more. After that, MoveUpdate flies it toward the HUD's jumpArrows, and Stock
 * credits the souls and despawns it.
 */
using UnityEngine;

public class Soul : Entity
{
	public int souls = 1;

	private const float timeMoveMax = 0.75f;

	private float timeMove = timeMoveMax;

	private bool picked = false;

	private Vector3 origPosition;

	public Streak streak;

	private bool setup;

	public override void OnEnable()
	{
		base.OnEnable();
		this.picked = false;
		this.origPosition = base.transform.position;
		this.timeMove = timeMoveMax;
	}

	public override Vector3 MoveUpdate()
	{
		Vector3 newPos = base.MoveUpdate();

		if (this.picked)
		{
			this.timeMove -= Time.deltaTime;
			// The blend grows as timeMove runs down; at 0.5 the factor is 1 - 0.5/0.75 = 0.33.
			newPos = Vector3.Lerp(base.transform.position, StoreGeneral.instance.hud.transform.Find("jumpArrows").transform.position, 1f - this.timeMove / timeMoveMax);
			// Stock runs once 0.25 s remain, at a factor of about 0.67, so the soul despawns
			// before it reaches the arrows.
			if (this.timeMove <= 0.25f)
			{
				this.Stock();
			}
			if (base.transform.localScale != Vector3.one)
				base.transform.localScale = Vector3.one;
		}
		else if (this.alreadyMagnetized)
		{
			// Shrinks as it nears the player: 1 unit above gives 0.5, with the result kept between
			// 0.2 and 1.
			base.transform.localScale = Vector3.one * Mathf.Clamp((newPos.y - Control.instance.player.transform.position.y) / 2f, 0.2f, 1f);
		}

		return newPos;
	}

	private void Stock()
	{
		Control.instance.PickupSoul(this.souls);
		PoolMaster.Despawn(base.gameObject);
	}

	public void Pick()
	{
		this.picked = true;
		if (this.streak != null)
		{
			this.streak.Pick();
			this.streak = null;
		}

		// Values outside the switch cases, such as 4, keep Soul1.
		Audio.Clips sound = Audio.Clips.Soul1;

		switch (this.souls)
		{
		case 1:
			sound = Audio.Clips.Soul;
			break;
		case 2:
			sound = Audio.Clips.Soul1;
			break;
		case 3:
			sound = Audio.Clips.Soul2;
			break;
		case 5:
			sound = Audio.Clips.Soul3;
			break;
		case 15:
			sound = Audio.Clips.Soul4;
			break;
		}

		if (this.souls >= 5)
		{
			Control.instance.Cartilito(this.souls.ToString(), 1, false, "+");
		}

		// During the bonus, the souls are credited and the object despawned at once, without the
		// flight.
		if (LevelSystem.instance.onBonusVisually)
			Stock();

		// The pan is x / limit, so an edge gives about ±1.
		Audio.instance.Play(sound, 1f, base.transform.position.x / Control.limit);
	}

	public void OnDisable()
	{
		// Pick clears streak, so a streak still set here means the soul left without being picked.
		if (this.streak != null)
		{
			this.streak.Lost();
		}
	}

	public void OnTriggerEnter2D(Collider2D _info)
	{
		// While carried, the soul ignores touches.
		if (doCarry)
		{
			return;
		}
		if (_info.gameObject.tag == "Player" || _info.gameObject.tag == "Pet" || _info.gameObject.tag == "Picker")
		{
			if (!this.picked)
			{
				this.Pick();
			}
		}
	}
}
