/*
 * A MonoBehaviour that declares two private string constants and has no methods.
 */
using UnityEngine;

public class PushService : MonoBehaviour {
	
	private const string APP_KEY = "YOUR_APP_KEY";
	private const string APP_SECRET = "YOUR_APP_SECRET";
	
}
