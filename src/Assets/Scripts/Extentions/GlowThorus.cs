/*
 * Draws a 25-point half ring on the unit circle, two sorting orders behind its parent, tinted with
 * the current character's wing color at full alpha.
 */
using UnityEngine;

public class GlowThorus : MonoBehaviour
{
	public bool inv;

	private void OnEnable()
	{
		if (Control.instance)
		{
			Color color = Control.instance.wingColors[(int)Home.character];
			color.a = 1f;
			GetComponent<LineRenderer>().material.color = color;
		}
	}

	private void Start()
	{
		GetComponent<Renderer>().sortingLayerID = base.transform.parent.GetComponent<Renderer>().sortingLayerID;
		GetComponent<Renderer>().sortingOrder = base.transform.parent.GetComponent<Renderer>().sortingOrder - 2;

		int vertexCount = 25;
		GetComponent<LineRenderer>().SetVertexCount(vertexCount);
		for (int i = 0; i < vertexCount; i++)
		{
			// The angle runs from 0 to π in 24 steps; the negative sine gives the lower half, and
			// inv gives the upper half.
			GetComponent<LineRenderer>().SetPosition(i, new Vector3(Mathf.Cos(Mathf.PI * i / (float)(vertexCount - 1)), (inv ? 1 : -1) * Mathf.Sin(Mathf.PI * i / (float)(vertexCount - 1)), 0f));
		}
	}
}
