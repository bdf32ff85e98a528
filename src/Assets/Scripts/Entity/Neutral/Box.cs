/*
 * Each time the box is enabled, picks what it will release: a random entry of contents, replaced
 * with a 2% chance by "pinataingame". While in game, it rerolls away from "pet" when no pet can be
 * added. Touching a player, pet or picker plays a sound, spawns that reward and despawns the box.
 */
using UnityEngine;

public class Box : Entity {
	public string[] contents;
	public string res;
	public override void OnEnable(){
		base.OnEnable ();
		res = contents [Random.Range (0, contents.Length)];
		if (Random.value < 0.02f) {
			res = "pinataingame";
		}
		if (StoreGeneral.inGame) {
			int petCount = PetStats.GetAvailablePets ().Length;
			// No pet fits when three are already out, when every available pet is out, or when
			// none are available.
			bool cantPet = (Pet.pets.Count >= 3 || Pet.pets.Count >= petCount || petCount == 0);
			while (res == "pet" && cantPet) {
				res = contents[Random.Range (0, contents.Length)];
			}
		}

		Debug.Log ("BOOOOOOOOOOOOOOOX " + res);

	}
	public void Spawn(){
		if (res == "pet") {
			GameObject prefab = Resources.Load(res) as GameObject;
			GameObject g = Instantiate(prefab, transform.position, Quaternion.identity) as GameObject;
		} else {
			GameObject g = PoolMaster.SpawnReference("Entities", res, transform.position, Quaternion.identity);
			if (g.GetComponent<Entity>() != null) {
				float deviation = Flow.GetPos(Random.Range(0, 3));
				if (res == "demonsoul" || res == "goldensoul") {
					deviation = 0;
				}
				g.GetComponent<Entity>().Carry (new Vector3 (deviation, 4.3f, 0));
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D _info){
		if (_info.gameObject.tag == "Player" || _info.gameObject.tag == "Pet" || _info.gameObject.tag == "Picker") {

			Audio.instance.Play(Audio.Clips.Powerup, 1f, 0f);
			Spawn();
			PoolMaster.Despawn(gameObject);
		}
	}
}
