// Stands in for the store's billing (in-app purchases). Every purchase answers unpaid: nothing is
// granted and the game hears nothing back. The game calls nothing back on a paid purchase (what a
// pack grants is not in the game), so the stand-in has no paid path.
using UnityEngine;

public class Purchaser : MonoSingleton<Purchaser>
{
    public void BuyProductID(string productId)
    {
        Debug.Log("Purchaser stand-in: " + productId + " not paid, nothing granted");
    }
}
