/*
 * Fills the MarketConstants product list on Awake from the copy saved in PlayerPrefs. It then asks
 * the server for a newer list. When that list reads cleanly, it rebuilds the product list from it,
 * saves it and dispatches ON_PRODUCTS_FETCHED.
 */
using UnityEngine;
using System.Collections;

public class ProductService : MonoBehaviour {
	private const string GET_PRODUCTS = "getproducts.php";

	public static Signal ON_PRODUCTS_FETCHED = new Signal();
	
	void Awake () {
		new MarketConstants ();
		
		// PlayerPrefs.GetString returns an empty string when the key is missing. So on the first
		// run, or whenever the stored text is under 10 characters, the list is seeded from the
		// bundled products/products text asset.
		if(PlayerPrefs.GetString ("products").Length<10) {
			Debug.Log ("Saving inital local products");
			var prodTextAsset = Resources.Load("products/products") as TextAsset;	
			PlayerPrefs.SetString ("products",prodTextAsset.text);
		}
		
		AddToModel (PlayerPrefs.GetString ("products"));
		// The coroutine is started by name, so this string must match the method name.
		StartCoroutine ("FetchProductsFromServer");
		
	}
	
	/// <summary>
	/// Each entry's class, item and price are strings parsed with int.Parse. A bad entry throws
	/// after earlier entries have already been added to MarketConstants.
	/// </summary>
	void AddToModel(string data)
	{
		if (data == null) {
			return;
		}

		JSONObject products = new JSONObject (data, false);
		
		if (products.type == JSONObject.Type.NULL) {
			return;
		}

		foreach (var product in products.list) {
			Product p = new Product (
				(YakSkinItemClass) ( int.Parse (product.GetField ("class").str)), 
				(YakSkinItem) (int.Parse (product.GetField ("item").str)), 
				product.GetField ("label").str, 
				int.Parse (product.GetField ("price").str)
				);

			MarketConstants.AddProduct (p);
		}	
	}
	
	IEnumerator FetchProductsFromServer()
	{
		
		Debug.Log ("FETCH PRODUCTS FROM SERVER");
		string URL = ServiceConstants.ROOT + GET_PRODUCTS;
		WWW hs_post = new WWW (URL);
		yield return hs_post;
		if (hs_post.error != null) {
			Debug.Log ("Server error: " + hs_post.error);
			Debug.Log ("Using locally stored products");
		} else {
			JSONObject test = new JSONObject (hs_post.text, false);
			// A "0" response, JSON that fails to parse or a list that AddToModel can't read keeps the
			// stored list. A good list is saved once the model is rebuilt from it.
			if (hs_post.text != "0" && test.type != JSONObject.Type.NULL) { //JSON Decode failed
				Debug.Log ("Getting Products from Server");
				MarketConstants.ClearProducts();
				try {
					AddToModel (hs_post.text);
				} catch (System.Exception) {
					Debug.Log ("Using Locally Loaded Products");
					MarketConstants.ClearProducts();
					AddToModel (PlayerPrefs.GetString ("products"));
					yield break;
				}
				PlayerPrefs.SetString ("products", hs_post.text);
				ON_PRODUCTS_FETCHED.Dispatch();
			} else {
				Debug.Log ("Using Locally Loaded Products");
			}
		}
		
		
	}
}
