using UnityEngine;

public class GlowThorus : MonoBehaviour
{
	public bool inv;

	private void OnEnable()
	{
		if ((bool)Control.instance)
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

		int num = 25;
		GetComponent<LineRenderer>().SetVertexCount(num);
		for (int i = 0; i < num; i++)
		{
			GetComponent<LineRenderer>().SetPosition(i, new Vector3(Mathf.Cos(3.14159274f * i / (float)(num - 1)), (inv ? 1 : -1) * Mathf.Sin(3.14159274f * i / (float)(num - 1)), 0f));
		}
	}
}
