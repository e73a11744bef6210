public class CountryConstants
{
	private static readonly string[] NAMES = {"Nepal", "China", "India", "Bhutan", "United Kingdom", "United States"};

	public static string GetCountryName(Country country)
	{
		return NAMES[(int)country];
	}
}
