/*
 * Setting make turns tex into a PNG whose alpha is each pixel's brightest channel, saved beside
 * the data folder.
 */
using UnityEngine;
using System.IO;
using System;

public class BlackToAlpha : MonoBehaviour {

	public bool make;
	public Texture2D tex;

	void Update ()
	{
		if (make)
		{
			make = false;
			Texture2D t = new Texture2D(tex.width,tex.height);
			Color[] col = tex.GetPixels();
			for (int i = 0; i < col.Length ; i++)
			{
				float max = Mathf.Max(Mathf.Max(col[i].r,col[i].g),col[i].b);
				// Black becomes fully transparent; for example, (0.2, 0.8, 0.1) gets alpha 0.8.
				col[i].a = max;
			}
			t.SetPixels(col);
			t.Apply();
			String filepath = Application.dataPath + "/../texture.png";
			System.IO.File.WriteAllBytes(filepath, t.EncodeToPNG());
			Debug.Log(filepath);
		}
	}
}
