// Stand-in for the billing service (in-app purchases): no store listing (no prices), a limited supporter stock, every purchase answered unpaid, every restore empty; only a test may set paid.
using System;

public static class Billing
{
	public static bool paid;
	public static int supporterLeft = 100;

	public static string Price(string _id)
	{
		return null;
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
