/*
 * Lays out the mission list inside a ScrollRect. The list holds a "current" title with up to three
 * active mission rows, then a "complete" title with one row per completed mission. SetSize works
 * out the content height from the row, title and margin sizes, turns each size into a fraction of
 * that height, and calls Restart. Restart stacks the titles and rows downward by anchoring each at
 * 1 minus a running offset. Rows are copies of the label prefab named cmission0..2 and
 * mission0..n; a row is reused when found by name and created otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionList : MonoBehaviour {

	const float labelSize = 56.0f;
	float sectionSize;
	float missionSize;
	float marginSize;
	float margin = 10.0f;
	public GameObject label;
	/// <summary>
	/// Points to whichever list last ran SetSize; MissionsSection uses it to lay the list out
	/// again.
	/// </summary>
	public static MissionList instance;
	float minSize = -648.13f;

	void Start(){
		// Replaces the serialized value with this RectTransform's own bottom offset, which then
		// serves as the smallest content height.
		minSize = GetComponent<RectTransform>().offsetMin.y;
		SetSize();
	}

	public void SetSize(){
		instance = this;

		transform.parent.GetComponent<ScrollRect>().normalizedPosition = new Vector2 (0.5f , 1.0f);

		Mission[] cMissions = MissionManagement.GetComplete();
		Mission[] aMissions = MissionManagement.GetCurrent();

		transform.Find("current").gameObject.SetActive( aMissions.Length > 0);
		transform.Find("complete").gameObject.SetActive( cMissions.Length > 0);


		float size = 0.0f;
		if (cMissions.Length > 0){
			// Heights are negative, with the prefab's offsetMin.y taken as one row's downward
			// height. For example, a row offsetMin.y of -100 and two completed missions add -200 -
			// 10*3 = -230, then -56 for the title.
			size += label.GetComponent<RectTransform>().offsetMin.y *cMissions.Length  - margin * (cMissions.Length+ 1) ;
			size -= labelSize;
		}
		if (aMissions.Length > 0){
			size += label.GetComponent<RectTransform>().offsetMin.y * aMissions.Length - margin * (aMissions.Length+ 1);
			size -= labelSize;			                                                                                                      
		}  

		// Mathf.Min of two negative values picks the taller one, so the content is never shorter
		// than minSize.
		size = Mathf.Min(size,minSize);

		// Converts sizes into fractions of the content height: with size -648.13, a title takes
		// 56/648.13 ≈ 0.086 of it.
		sectionSize = labelSize / (-1.0f*size);
		marginSize = margin / (-1.0f*size);
		missionSize = label.GetComponent<RectTransform>().offsetMin.y / size;

		GetComponent<RectTransform>().offsetMin = new Vector2( 0.0f, size);

		Restart();
	}

	public void Restart (){
		Mission[] cMissions = MissionManagement.GetComplete();
		Mission[] aMissions = MissionManagement.GetCurrent();


		float offset = 0.0f;


		if (aMissions.Length > 0){
			RectTransform activeTitle = transform.Find("current").GetComponent<RectTransform>();
			activeTitle.anchorMax = new Vector2( 0.9624205f  , 1.0f - offset); 
			activeTitle.anchorMin = new Vector2( 0.03746747f  , 1.0f - offset);
			activeTitle.offsetMin = new Vector2 (0.0f , 0.0f);
			activeTitle.offsetMax = new Vector2 (0.0f, labelSize);
			activeTitle.anchoredPosition3D = new Vector3(0.0f,-28.0f,0.0f);


			offset += sectionSize;
			offset+= marginSize;
		}
		     
		// Active rows are capped at three slots, and a slot past the active count is destroyed if
		// it exists.
		for (int i = 0 ; i < 3 ; i++){
			if (i<aMissions.Length){
				RectTransform nMission;
				if (transform.Find("cmission"+i.ToString()) == null){
					GameObject c = Instantiate( label);
					c.name = "cmission"+i.ToString();
					nMission = c.GetComponent<RectTransform>();
					nMission.SetParent( transform);
					nMission.localScale = Vector3.one;
				}
				else{
					nMission = transform.Find("cmission"+i.ToString()).GetComponent<RectTransform>();
				}

				nMission.anchorMax = new Vector2( 0.9624205f  , 1.0f - offset); 
				nMission.anchorMin = new Vector2( 0.03746747f  , 1.0f - offset);
				nMission.offsetMin = new Vector2 (0.0f , 0.0f);
				nMission.offsetMax = new Vector2 (0.0f, label.GetComponent<RectTransform>().offsetMin.y * -1.0f);
				nMission.anchoredPosition3D = new Vector3(0.0f, label.GetComponent<RectTransform>().offsetMin.y * 0.5f, 0.0f);

				transform.Find("cmission"+i.ToString()).GetComponent<MissionLabel>().Poblate( aMissions[i]);

				offset += missionSize;
				offset+= marginSize;

			}
			else if (transform.Find("cmission"+i.ToString()) != null){
				Destroy(transform.Find("cmission"+i.ToString()).gameObject);
			}

		}

		if (cMissions.Length > 0){
			RectTransform completeTitle = transform.Find("complete").GetComponent<RectTransform>();
			completeTitle.anchorMin = new Vector2( 0.03746747f  , 1.0f - offset);
			completeTitle.anchorMax = new Vector2( 0.9624205f  , 1.0f - offset); 
			completeTitle.offsetMin = new Vector2 (0.0f , 0.0f);
			completeTitle.offsetMax = new Vector2 (0.0f , labelSize);
			completeTitle.anchoredPosition3D = new Vector3(0.0f,-28.0f,0.0f);

			offset += sectionSize;
			offset+= marginSize;
		}

		// Unlike the loop above, this loop only visits indices below the completed count.
		for (int i = 0 ; i < cMissions.Length ; i++){
			RectTransform nMission;
			if (transform.Find("mission"+i.ToString()) == null){
				GameObject c = Instantiate( label);
				c.name = "mission"+i.ToString();
				nMission = c.GetComponent<RectTransform>();
				nMission.SetParent( transform);
				nMission.localScale = Vector3.one;
			}
			else{
				nMission = transform.Find("mission"+i.ToString()).GetComponent<RectTransform>();
			}

			nMission.anchorMax = new Vector2( 0.9624205f  , 1.0f - offset); 
			nMission.anchorMin = new Vector2( 0.03746747f  , 1.0f - offset);
			nMission.offsetMin = new Vector2 (0.0f , 0.0f);
			nMission.offsetMax = new Vector2 (0.0f, label.GetComponent<RectTransform>().offsetMin.y * -1.0f);
			nMission.anchoredPosition3D = new Vector3(0.0f, label.GetComponent<RectTransform>().offsetMin.y * 0.5f, 0.0f);

			transform.Find("mission"+i.ToString()).GetComponent<MissionLabel>().Poblate( cMissions[i]);

			offset += missionSize;
			offset+= marginSize;
		}
	}

}
