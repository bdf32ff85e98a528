/*
 * Holds one store item's purchase state and the labels subscribed to it; Refresh asks each label
 * to redraw from that state.
 */
using System.Collections.Generic;

public class Product
{
	public string name;
	public string prize;
	public bool initialized;
	public bool pending;
	public bool permanent;
	public bool purchased;

	List<ProductLabel> labels = new List<ProductLabel>();

	public void Subscribe(ProductLabel _label)
	{
		labels.Add(_label);
	}

	public void Refresh()
	{
		foreach (ProductLabel label in labels)
		{
			label.Refresh();
		}
	}
}
