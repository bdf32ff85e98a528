/*
 * Builds the pet list. The first instance claims the static slot and sizes its rect for petNum
 * rows, then Restart creates any missing "pet"+i row from the prefab and repopulates every row.
 */
using UnityEngine;
using UnityEngine.UI;

public class PetList : MonoBehaviour
{
	public GameObject pet;
	public Sprite[] icons;
	public static PetList instance;

	float margin = 10;
			
	void Start()
	{
		Initialize();	
	}

	void Initialize()
	{
		if(instance == null)
		{
			instance = this;
			// The height scales the row prefab's bottom offset by the pet count, less the margins.
			float size = pet.GetComponent<RectTransform>().offsetMin.y * PetStats.petNum - (margin * PetStats.petNum - 1);

			GetComponent<RectTransform>().offsetMin = new Vector2(0, size);
		}
		
		Restart();
	}

	public void Restart()
	{
		if(instance == null)
		{
			Initialize();
			return;
		}

		for(int i = 0; i < PetStats.petNum; i++)
		{
			// Existing rows are reused, so Restart can run repeatedly without duplicating
			// children.
			if(transform.Find("pet" + i) == null)
			{
				GameObject go = (GameObject) Instantiate(pet);
				go.name = "pet" + i;

				RectTransform rt = go.GetComponent<RectTransform>();
				rt.SetParent(transform);
				rt.localScale = Vector3.one;
				// Rows are anchored top-down at 1 - i/petNum, so with four pets row 1 sits at
				// 0.75.
				rt.anchorMax = new Vector2(0.96839f, 1 - i * 1.0f / PetStats.petNum);
				rt.anchorMin = new Vector2(0.031f, 1 - i * 1.0f / PetStats.petNum);
				rt.offsetMin = new Vector2(0, 0);
				rt.offsetMax = new Vector2(0, 138);
				rt.anchoredPosition3D = new Vector3(0, -69, 0);
			}

			transform.Find("pet" + i).GetComponent<PetLabel>().Poblate(i);
		}
	}
}
