/*
 * Holds purchase data: a store screen reference, plus static SKU and capacity shared by all
 * instances.
 */
using UnityEngine;

public class IAP : MonoBehaviour
{
    public StoreScreen m_storeScreenScript;
    public static string m_skuToPurchase = string.Empty;
    public static int m_buyCapacity;
}
