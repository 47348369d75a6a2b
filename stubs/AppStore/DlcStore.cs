// Stand-in for the platform app stores (App Store, Android market, AppUp) that the game asks whether
// a downloadable content package was bought. Nothing is ever bought here: every product answers
// unpaid, unless a test's own call to SetPaidForTest says otherwise.
using System.Collections.Generic;

public static class DlcStore
{
	private static HashSet<string> _paid = new HashSet<string>();

	public static bool IsPaid(string productId)
	{
		return productId != null && _paid.Contains(productId);
	}

	/// <summary>
	/// For tests only: marks a product bought (or not bought again).
	/// </summary>
	public static void SetPaidForTest(string productId, bool paid)
	{
		if (paid)
			_paid.Add(productId);
		else
			_paid.Remove(productId);
	}
}
