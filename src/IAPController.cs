/*
 * Holds a static CanMakePayments flag, initially false, and a one-entry product id list.
 */
using UnityEngine;

public class IAPController : MonoBehaviour 
{
	public static bool CanMakePayments = false;

	private string[] _productids = new string[]{"com.lorranor.yak.coins100"};

	void Awake()
	{
	}

	void Start()
	{
	}

	public void PurchaseProduct()
	{
	}
}
