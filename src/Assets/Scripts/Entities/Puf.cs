/*
 * A pickup that shows a random sprite from possibles each time it is enabled. When an object
 * tagged Player or Picker touches it, it spawns the pufFX effect at its position and returns
 * itself to the pool.
 */
using UnityEngine;

public class Puf : Entity
{
    public Sprite[] possibles;

    public override void OnEnable()
    {
        base.OnEnable();
        GetComponent<SpriteRenderer>().sprite = possibles[UnityEngine.Random.Range(0, possibles.Length)];
        // Pintar
        GetComponent<SpriteRenderer>().enabled = true;
    }

    public void OnTriggerEnter2D(Collider2D _info)
    {
        if (_info.gameObject.tag == "Player" || _info.gameObject.tag == "Picker")
        {
            PoolMaster.Spawn("Entities", "pufFX", this.transform.position);
            PoolMaster.Despawn(this.gameObject);
        }
    }
}
