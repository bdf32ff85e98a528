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
		if (this.index != 0)
		{
			this.offset = UnityEngine.Random.Range(0f, 3.14159274f);
			this.offsetY = UnityEngine.Random.Range(0f, 1f);
			this.speed += UnityEngine.Random.Range(-40f, 40f);
		}
		pets.Add(this);
		int pIndex = PetStats.pet;
		int[] availablePets = PetStats.GetAvailablePets();
		List<int> list = new List<int>();
		foreach (int num in availablePets)
		{
			bool flag = true;
			foreach (Pet pet in pets)
			{
				if (pet != this && pet.pIndex == num)
				{
					flag = false;
				}
			}
			if (flag)
			{
				list.Add(num);
			}
		}
		if (this.index != 0 && list.Count == 0)
		{
			pets.Remove(this);
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		else if (list.Count > 0)
		{
			pIndex = list[UnityEngine.Random.Range(0, list.Count)];
		}
		int num2 = (this.index != 0) ? pIndex : PetStats.pet;
		this.pIndex = num2;
		base.GetComponent<SpriteRenderer>().sprite = this.possiblePets[num2];
	}

	private void FixedUpdate()
	{
		if ((base.transform.localScale.x < 0f && this.force > 0f) || (base.transform.localScale.x > 0f && this.force < 0f))
		{
			base.transform.localScale = new Vector3((this.force <= 0f) ? -1f : 1f, 1f, 1f);
		}
		float num = base.transform.position.y;
		if (Control.instance.player != null)
		{
			num = Control.instance.player.transform.position.y - 1.05f;
		}
		Vector3 vector = new Vector3(base.transform.position.x, Mathf.Lerp(base.transform.position.y, num, Time.fixedDeltaTime * 2f), base.transform.position.z);
		Vector3 a = vector + new Vector3(this.force, this.offsetY + Mathf.Sin(this.offset + Time.realtimeSinceStartup * 2f) * 0.25f, 0f) * Time.fixedDeltaTime;
		base.transform.position = a;
		if (Control.instance.player != null && Mathf.Abs(Control.instance.player.transform.position.x + (float)this.index - base.transform.position.x) > this.range)
		{
			this.force = (Control.instance.player.transform.position.x + (float)this.index - base.transform.position.x) * this.speed * Time.fixedDeltaTime;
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
