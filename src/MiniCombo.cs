/*
 * Pooled Entity that shows a number as a row of digit sprites behind a prefix sprite. It drifts
 * downward and fades out over timeFadeMax seconds, then despawns. OnEnable resets the fade and the
 * setup flag, so the next MoveUpdate calls Create to lay the digits out for the current text.
 * Create reuses child objects named "0" and "1", clones "1" when the number needs more digits, and
 * hides digits that are not needed. Each character of text must parse as a single decimal digit.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiniCombo : Entity {
	
	const float timeFadeMax = 1f;
	
	public Sprite[] sprites1;
	public Sprite[] sprites2;
	public Sprite[] sprites3;
	public int set;
	bool setup=false;


	List<Transform> cifras;

	float timeFade=timeFadeMax;

	string m_text = string.Empty;
	/// <summary>
	/// Each setter first copies the old value into the matching p_ field.
	/// </summary>
	public string text{
		set{
			p_text = m_text;
			m_text = value;
		}get{
			return m_text;
		}
	}
	string m_prefix = string.Empty;
	public string prefix{
		set{
			p_prefix = m_prefix;
			m_prefix = value;
		}get{
			return m_prefix;
		}
	}
	Color m_color = Color.red;
	public Color color{
		set{
			p_color = m_color;
			m_color = value;
		}get{
			return m_color;
		}
	}
	Color m_color2 = Color.red;
	public Color color2{
		set{
			p_color2 = m_color2;
			m_color2 = value;
		}get{
			return m_color2;
		}
	}
	//previous
	string p_text = string.Empty;
	string p_prefix = string.Empty;
	Color p_color = Color.red;
	Color p_color2 = Color.red;

	public override void OnEnable ()
	{
		base.OnEnable ();
		timeFade = timeFadeMax;
		setup = text == p_text && prefix == p_prefix && color==p_color && color2 == p_color2;
		// setup ends false on every enable, so Create always runs again for a reused object.
		setup = false;
	}
	
	private void Create(){

		//List of 0 & 1
		if(cifras==null){
			cifras = new List<Transform>();
			cifras.Add(transform.Find("0"));
			cifras.Add(transform.Find("1"));
		}
		//instances copies
		if(text.Length > cifras.Count){
			// The clones copy the mold's parent, scale and position, and are named by their list
			// index. For example, text "123" with two children adds one clone named "2".
			int rest = text.Length - cifras.Count;
			Transform mold = transform.Find("1");
			for(int k=0;k<rest;k++){
				GameObject current = Instantiate(mold.gameObject) as GameObject;
				Transform trans = current.GetComponent<Transform>();
				trans.SetParent(mold.parent);

				int index = cifras.Count;
				trans.name = index.ToString();

				trans.SetSiblingIndex(index+1);
				trans.localScale = mold.localScale;
				trans.position = mold.position;
				cifras.Add(trans);
			}
		}
		//disable extras
		if(text.Length < cifras.Count){
			// Hides the trailing children. With five children and text "12", children 4, 3 and 2
			// are hidden; the digit loop reactivates any child it later needs.
			int rest = cifras.Count - text.Length;
			for(int k=0;k<rest;k++){
				Transform cifraRest = cifras[cifras.Count-(1+k)];
				cifraRest.gameObject.SetActive(false);
			}
		}


		//calc init position
		float bonus = 0.362f;
		float checkCifra = -0.055f;
		float checkNumber = 0.075f;
		// Each digit's spacing is bonus times its texture width divided by the width of
		// sprites1[5].
		int baseSize = sprites1[5].texture.width;

		Sprite[] colores = new Sprite[0];
		// Entries 0–9 of the chosen array are digits. Entry 10 is the prefix sprite used for "+",
		// and entry 11 is used for any other prefix.
		switch(set){
		case 1:
			colores = sprites1;
			break;
		case 2:
			colores = sprites2;
			break;
		case 3:
			colores = sprites3;
			break;
		}
		// The prefix gets sortBase and digit k gets sortBase+1+k, so each combo draws its layers
		// in order starting at 0 or 8.
		int sortBase = Random.value<0.5f?0:8;

		//each letter sizes & position
		for(int k=0;k<text.Length;k++){
			Sprite spr = colores[int.Parse(text[k].ToString())];
			float currentSize = bonus * (spr.texture.width/(float)baseSize);
			Transform current = cifras[k];
			current.gameObject.SetActive(true);

			// Centers the prefix and digits as one row of slots, with the prefix in slot 0. For
			// text "25" and prefix "+" with width w, the start is -w, digit 0 sits at 0 and digit
			// 1 at w. Even and odd digits alternate between two y offsets.
			float x = ((text.Length+prefix.Length-1)*-0.5f*currentSize) + (k+prefix.Length) * currentSize;
			float y = k%2==0?checkNumber:checkCifra;
			current.localPosition = new Vector3(x, y,current.localPosition.z);

			current.GetComponent<SpriteRenderer>().sprite = colores[int.Parse(text[k].ToString ())];
			current.GetComponent<SpriteRenderer>().sortingOrder = sortBase+1+k;
		}
		//+ prefix
		Transform pref = transform.Find("p");
		float xP = ((text.Length+prefix.Length-1)*-0.5f*bonus) + (0f) * bonus;
		float yP = checkCifra;
		pref.localPosition = new Vector3(xP, yP,pref.localPosition.z);
		pref.GetComponent<SpriteRenderer>().sprite = colores[prefix=="+"?10:11];
		pref.GetComponent<SpriteRenderer>().sortingOrder = sortBase;

	}
	
	public override Vector3 MoveUpdate ()
	{
		if (!setup) {
			Create();
			setup=true;
		}
		timeFade-= Time.fixedDeltaTime;
		Vector3 pos = transform.position;
		pos += Vector3.up*-1f*Control.speed*0.25f*Time.fixedDeltaTime;

		//fading
		foreach(Transform cifra in cifras){
			Color col = cifra.GetComponent<SpriteRenderer>().color;
			// Color.Lerp clamps t, and t stays at 1 or above until timeFade falls under 0.25, so
			// the fade happens only in the last quarter second. At timeFade 0.125, t is 0.5.
			col = Color.Lerp(Color.clear, Color.white, (timeFade / timeFadeMax)/0.25f);//25% de la vida
			cifra.GetComponent<SpriteRenderer>().color = col;	
		}
		Transform pre = transform.Find("p");
		Color colP = pre.GetComponent<SpriteRenderer>().color;
		colP = Color.Lerp(Color.clear, Color.white, (timeFade / timeFadeMax)/0.25f);//25% de la vida
		pre.GetComponent<SpriteRenderer>().color = colP;	

		if(timeFade<=0){
			PoolMaster.Despawn(gameObject);
		}
		return pos;
	}
}
