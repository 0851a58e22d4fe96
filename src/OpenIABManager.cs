using UnityEngine;

/// <summary>
/// In-app billing.
/// </summary>
public class OpenIABManager : MonoBehaviour
{
	public static OpenIABManager current;

	void Awake()
	{
		current = this;
	}

	public void BuyProduct(string sku)
	{
	}
}
