/*
 * Draws an eight-way outline around UI geometry by running the base Shadow's ApplyShadow eight
 * times with the effect colour. Four passes use the diagonal offsets (±x, ±y) and four use axis
 * offsets at the distance's length. Each pass covers the range from where the previous one ended
 * to the current count, so it works only on the vertices appended since then.
 */
using UnityEngine;
using System.Collections.Generic;
 
namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Outline2", 15)]
	public class Outline2 : Shadow
	{
		protected Outline2()
		{}
		
		public override void ModifyVertices(List<UIVertex> verts)
		{
			// An inactive component leaves the vertices untouched.
			if (!IsActive())
				return;
			
			int start = 0;
			int end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, effectDistance.x, effectDistance.y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, effectDistance.x, -effectDistance.y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -effectDistance.x, effectDistance.y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -effectDistance.x, -effectDistance.y);
			
			// Length of the offset vector: effectDistance (1, 1) gives about 1.414, so the axis
			// passes reach as far as the diagonal ones.
			var size = Mathf.Sqrt(effectDistance.x * effectDistance.x + effectDistance.y * effectDistance.y);
			
			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, size, 0);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, 0, -size);

			start = end;
			end = verts.Count;
			ApplyShadow(verts, effectColor, start, verts.Count, -size, 0);

			start = end;
			end = verts.Count;			
			ApplyShadow(verts, effectColor, start, verts.Count, 0, size);
		}
	}
}
