/*
 * Lays out four powerup rows: any missing "powerup"+i child is created and anchored at 1 - i/4,
 * then each row is populated with boost i.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupList : MonoBehaviour
{
	public GameObject label;
	public static PowerupList instance;
	
	float margin = 10;
					
	void Start()
	{
		// Unlike PetList, every Start overwrites the static instance.
		instance = this;
		float size = label.GetComponent<RectTransform>().offsetMin.y * 4 - (margin * 4 - 1);
		GetComponent<RectTransform>().offsetMin = new Vector2(0, size);
		
		Restart();
	}
	
	public void Restart()
	{
		for(int i = 0; i < 4; i++)
		{
			if(transform.Find("powerup" + i) == null)
			{
				GameObject go = (GameObject) Instantiate(label);
				go.name = "powerup" + i;
				
				RectTransform rt = go.GetComponent<RectTransform>();
				rt.SetParent(transform);
				rt.localScale = Vector3.one;
				rt.anchorMax = new Vector2(0.967f, 1 - i * 1.0f / 4);
				rt.anchorMin = new Vector2(0.029f, 1 - i * 1.0f / 4);
				rt.offsetMin = new Vector2(0, 0);
				rt.offsetMax = new Vector2(0, 138);
				rt.anchoredPosition3D = new Vector3(0, -69, 0);
			}

			// The row number is cast straight to a boost, so boosts 0 to 3 fill the four rows.
			transform.Find("powerup" + i).GetComponent<PowerupLabel>().Poblate((BoostsStats.Boost) i);
		}
	}
}
