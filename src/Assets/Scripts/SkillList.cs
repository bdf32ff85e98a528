/*
 * Builds the twelve skill rows, one per index 0..11, and refills them after each successful
 * purchase.
 */
using UnityEngine;

public class SkillList : MonoBehaviour
{
	public GameObject skill;
	public Sprite[] icons;

	public static SkillList instance;

	float margin = 10;

	void Start()
	{
		instance = this;
		
		// Stretches the content down to fit twelve rows: twelve times the row's offsetMin.y, minus
		// 119 (12 * margin - 1).
		float bottom = skill.GetComponent<RectTransform>().offsetMin.y * 12f - (margin * 12f - 1);
		GetComponent<RectTransform>().offsetMin = new Vector2(0, bottom);
		Restart();
	}

	public void Buy(int _id)
	{
		bool purchased = Skills.Buy((Skills.Skill)_id);

		if (purchased)
		{
			Restart();
		}
	}

	public void Restart()
	{
		for (int i = 0; i < 12; i++)
		{
			// Missing rows are created once; later calls only refill existing rows through
			// Poblate.
			if (transform.Find("skill" + i.ToString()) == null)
			{
				GameObject go = Instantiate(skill);
				go.name = "skill" + i.ToString();
				RectTransform r = go.GetComponent<RectTransform>();
				r.SetParent(transform);
				r.localScale = Vector3.one;
				// Row i is anchored at 1 - i/12 from the top, so row 3 sits at 0.75; rows are 138
				// tall, with anchored y -69 (half the height).
				r.anchorMax = new Vector2(0.96839f, 1f - (i / 12f));
				r.anchorMin = new Vector2(0.031f, 1f - (i / 12f));
				r.offsetMin = new Vector2(0, 0);
				r.offsetMax = new Vector2(0, 138f);
				r.anchoredPosition3D = new Vector3(0, -69, 0);
			}

			transform.Find("skill" + i.ToString()).GetComponent<SkillButton>().Poblate(i);
		}
	}
}
