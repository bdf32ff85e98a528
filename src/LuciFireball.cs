/*
 * Pooled Entity that falls and spins each fixed step. When it touches an object tagged "Player",
 * it calls HitMegaBrick unless wings is set, then despawns itself.
 */
using UnityEngine;

public class LuciFireball : Entity {
	
	public override Vector3 MoveUpdate ()
	{
		Vector3 pos = transform.position;
		// speedMult is clamped to at least 1, so the fall never drops below
		// 1.5×Control.speed×globalMult.
		pos += Vector3.up*-1f*Control.speed*1.5f*Time.fixedDeltaTime *Mathf.Max (Control.speedMult, 1f)*Control.globalMult;
		
		return pos;
	}
	
	public override void GameUpdate ()
	{
		transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles+new Vector3(0f,0f,Time.fixedDeltaTime*-500f));
	}

	public void Die()
	{
		PoolMaster.Despawn(gameObject);
	}
	
	public void ThunderStruck()
	{
		Die();
	}

	public void OnTriggerEnter2D(Collider2D _info){
		if (_info.gameObject.tag == "Player") {
			if(!Control.instance.wings){
				Control.instance.HitMegaBrick();
			}
			PoolMaster.Despawn(gameObject);
		}
	}
	
}
