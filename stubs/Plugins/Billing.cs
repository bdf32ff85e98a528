// Stand-in for the billing service (in-app purchases): a small store listing (a price for each product id), a limited supporter stock, every purchase answered unpaid, every restore empty; only a test may set paid.
using System;
using System.Collections.Generic;

public static class Billing
{
	public static bool paid;
	public static int supporterLeft = 100;
	static readonly Dictionary<string, string> prices = new Dictionary<string, string> { { "Supporter", "$4.99" }, { "NoAds", "$1.99" }, { "DoubleSouls", "$2.99" }, { "Runes", "$0.99" } };

	public static string Price(string _id)
	{
		string price;
		return prices.TryGetValue(_id, out price) ? price : null;
	}

	public static void Purchase(string _id, Action<bool> _answer)
	{
		Console.WriteLine("billing: " + _id + (paid ? " paid" : " unpaid"));
		if (paid && _id == "Supporter")
		{
			supporterLeft--;
		}
		_answer(paid);
	}

	public static void Restore(Action<string[]> _answer)
	{
		Console.WriteLine("billing: restore, nothing owned");
		_answer(new string[0]);
	}
}
