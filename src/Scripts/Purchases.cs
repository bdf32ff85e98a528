/*
 * Runs in-app purchases. Load builds one Product per enum value from the billing price. Purchase
 * marks the product pending, waits for the Billing callback, and on success has Give apply the
 * reward to Stats. Restore replays Give for each returned id. Labels are refreshed after each
 * change so they show the pending and purchased state.
 */
using System;
using System.Collections.Generic;

public static class Purchases
{
	public enum Products { Supporter, NoAds, DoubleSouls, Runes }

	/// <summary>
	/// Read by the enum's integer value, so this order must match Products.
	/// </summary>
	static readonly string[] names = new string[] { "Supporter", "No ads", "Double souls", "50 runes" };

	public static Dictionary<Products, Product> products = Load();

	static Dictionary<Products, Product> Load()
	{
		Dictionary<Products, Product> list = new Dictionary<Products, Product>();
		foreach (Products p in Enum.GetValues(typeof(Products)))
		{
			string price = Billing.Price(p.ToString());
			// A null price leaves the product uninitialized; every product except Runes is
			// permanent.
			list[p] = new Product { name = names[(int)p], prize = price, initialized = price != null, permanent = p != Products.Runes };
		}
		return list;
	}

	public static void Purchase(Products _product)
	{
		Product prod = products[_product];
		prod.pending = true;
		prod.Refresh();
		Billing.Purchase(_product.ToString(), paid =>
		{
			prod.pending = false;
			if (paid)
			{
				Give(_product);
			}
			prod.Refresh();
		});
	}

	public static void Restore()
	{
		Billing.Restore(ids =>
		{
			foreach (string id in ids)
			{
				// Enum.Parse throws when an id is not a Products member name.
				Products p = (Products)Enum.Parse(typeof(Products), id);
				Give(p);
				products[p].Refresh();
			}
		});
	}

	static void Give(Products _product)
	{
		// Only permanent products become purchased; Runes stays unpurchased and adds 50 feathers
		// on each grant.
		products[_product].purchased = products[_product].permanent;
		if (_product == Products.Supporter || _product == Products.NoAds)
		{
			Stats.noAds = true;
		}
		if (_product == Products.Supporter || _product == Products.DoubleSouls)
		{
			Stats.doubleStars = true;
		}
		if (_product == Products.Runes)
		{
			Stats.AddFeathers(50);
		}
	}

	public static int GetSupporter()
	{
		return Billing.supporterLeft;
	}
}
