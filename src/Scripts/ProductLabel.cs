/*
 * Store row for one purchasable product. Start registers the label with that product and draws it,
 * and Refresh rewrites the name, status text, check mark, supporter count and price from the
 * Product entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProductLabel : MonoBehaviour
{
	public Purchases.Products product;

	void Start()
	{
		Purchases.products[product].Subscribe(this);
		Refresh();
	}

	public void Purchase()
	{
		Purchases.Purchase(product);
	}
					
	public void Refresh()
	{
		Product prod = Purchases.products[product];
		transform.Find("name").GetComponent<Text>().text = prod.name;
		
		string label = string.Empty;
		if(!prod.initialized)
		{
			label = Localization.GetText(170);
		}
		// Runs after the uninitialized check, so the text for a pending or non-permanent purchase
		// overrides it.
		if((!prod.permanent && prod.purchased) || prod.pending)
		{
			label = Localization.GetText(171);
		}
	
		transform.Find("description").GetComponent<Text>().text = label;
		transform.Find("check").gameObject.SetActive(prod.permanent && prod.purchased);

		if(product == Purchases.Products.Supporter)
		{
			if(prod.permanent && prod.purchased)
			{
				transform.Find("left").gameObject.SetActive(false);
			}
			else
			{
				transform.Find("left").gameObject.SetActive(true);
				
				int prize = Purchases.GetSupporter();
				
				// The second argument is true unless the count is exactly 1, and the count
				// replaces {0}.
				transform.Find("left").GetComponent<Text>().text = Localization.GetText(266, prize != 1).Replace("{0}", prize.ToString());
			}
		}

		// The price shows only for an initialized product that is neither purchased nor pending.
		transform.Find("temp").gameObject.SetActive(prod.initialized && !prod.purchased && !prod.pending);
		if(prod.initialized)
		{
			transform.Find("temp/text").GetComponent<Text>().text = prod.prize;
		}
	}
}
