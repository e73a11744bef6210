using System.Collections.Generic;

/// <summary>
/// The products on sale. Making an instance starts the list anew.
/// </summary>
public class MarketConstants
{
	public static List<Product> products = new List<Product>();

	public MarketConstants()
	{
		ClearProducts();
	}

	public static void AddProduct(Product p)
	{
		products.Add(p);
	}

	public static void ClearProducts()
	{
		products.Clear();
	}
}
