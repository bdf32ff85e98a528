/*
 * A marker bar that, once the player climbs above it, spawns its destroy effect on the same row,
 * plays the record sound and despawns.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordBar : Entity
{
	public GameObject destroy;

	public override void GameUpdate()
	{
		if (Control.instance.player)
		{
			if (base.transform.position.y < Control.instance.player.transform.position.y)
			{
				GameObject fx = PoolMaster.SpawnReference("Entities", destroy.name, new Vector3(0f, base.transform.position.y, 0f), Quaternion.Euler(-90f, 0f, 0f));
				// Tints the effect's particles with the bar image's own color.
				fx.GetComponent<ParticleSystem>().GetComponent<Renderer>().material.SetColor("_TintColor", base.transform.Find("Canvas/bar").GetComponent<Image>().color);
				PoolMaster.Despawn(base.gameObject);
				Audio.instance.Play(Audio.Clips.RecordBar, 1f, 0f);
			}
		}
	}
}
