/*
 * Spawns up to three companion sprites that trail the player. Each Start registers the object in a
 * shared static list, takes a horizontal slot from the static sindex counter and picks its sprite
 * using PetStats. FixedUpdate then steers it toward its slot beside the player. Restart destroys
 * every registered pet and drops the list, so the next Start begins a fresh sequence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pet : MonoBehaviour
{
	public static List<Pet> pets
	{
		get
		{
			if (m_pets == null)
			{
				m_pets = new List<Pet>();
			}
			return m_pets;
		}
		set
		{
			m_pets = value;
		}
	}

	public static void Restart()
	{
		if (pets != null)
		{
			for (int i = pets.Count - 1; i >= 0; i--)
			{
				if (pets[i] != null)
				{
					UnityEngine.Object.Destroy(pets[i].gameObject);
				}
			}
			pets = null;
		}
		sindex = 0;
	}

	public static void Portal()
	{
	}

	private void Start()
	{
		// With no pet selected (-1), nothing spawns.
		if (PetStats.pet < 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		if (m_pets == null)
		{
			pets = new List<Pet>();
			sindex = 0;
		}
		else if (pets.Count >= 3)
		{
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		// Slots alternate around the player: list counts 0, 1, 2 give sindex 0, then 1, then -1; a
		// fourth pet was already destroyed above.
		if (pets.Count % 2 == 0)
		{
			sindex *= -1;
		}
		else
		{
			sindex *= -1;
			sindex++;
		}
		this.index = sindex;
		// Only side pets get a random bob phase, height offset and speed, so they move differently
		// from the centre one.
		if (this.index != 0)
		{
			this.offset = UnityEngine.Random.Range(0f, Mathf.PI);
			this.offsetY = UnityEngine.Random.Range(0f, 1f);
			this.speed += UnityEngine.Random.Range(-40f, 40f);
		}
		pets.Add(this);
		int pick = PetStats.pet;
		int[] availablePets = PetStats.GetAvailablePets();
		List<int> freePets = new List<int>();
		foreach (int petIndex in availablePets)
		{
			bool free = true;
			foreach (Pet pet in pets)
			{
				if (pet != this && pet.pIndex == petIndex)
				{
					free = false;
				}
			}
			if (free)
			{
				freePets.Add(petIndex);
			}
		}
		// The centre pet always shows the selected pet; side pets take a random owned pet not
		// already on screen, and are removed when none is left.
		if (this.index != 0 && freePets.Count == 0)
		{
			pets.Remove(this);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		else if (freePets.Count > 0)
		{
			pick = freePets[UnityEngine.Random.Range(0, freePets.Count)];
		}
		int chosen = (this.index != 0) ? pick : PetStats.pet;
		this.pIndex = chosen;
		base.GetComponent<SpriteRenderer>().sprite = this.possiblePets[chosen];
	}

	private void FixedUpdate()
	{
		// Flips the sprite to face the direction of its horizontal force.
		if ((base.transform.localScale.x < 0f && this.force > 0f) || (base.transform.localScale.x > 0f && this.force < 0f))
		{
			base.transform.localScale = new Vector3((this.force <= 0f) ? -1f : 1f, 1f, 1f);
		}
		float targetY = base.transform.position.y;
		if (Control.instance.player != null)
		{
			targetY = Control.instance.player.transform.position.y - 1.05f;
		}
		Vector3 followed = new Vector3(base.transform.position.x, Mathf.Lerp(base.transform.position.y, targetY, Time.fixedDeltaTime * 2f), base.transform.position.z);
		base.transform.position = followed + new Vector3(this.force, this.offsetY + Mathf.Sin(this.offset + Time.realtimeSinceStartup * 2f) * 0.25f, 0f) * Time.fixedDeltaTime;
		// When the pet drifts beyond range from the player's x plus its slot, force is reset in
		// proportion to the gap; the force then decays every step.
		if (Control.instance.player != null && Mathf.Abs(Control.instance.player.transform.position.x + this.index - base.transform.position.x) > this.range)
		{
			this.force = (Control.instance.player.transform.position.x + this.index - base.transform.position.x) * this.speed * Time.fixedDeltaTime;
		}
		this.force = Mathf.Lerp(this.force, 0f, Time.fixedDeltaTime * 2f);
	}

	public Sprite[] possiblePets;

	private float range = 1f;

	private float speed = 60f;

	private float force;

	private int index;

	private float offset;

	private float offsetY;

	private static int sindex;

	public int pIndex;

	private static List<Pet> m_pets = null;
}
