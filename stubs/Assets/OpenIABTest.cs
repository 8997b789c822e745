// Stand-in for the in-app billing plug-in (not the plug-in): every purchase answers unpaid.
using UnityEngine;

public class OpenIABTest : MonoBehaviour
{
    public void CallkAirstrike_10() { Buy("airstrike_10"); }
    public void CallkAirstrike_25() { Buy("airstrike_25"); }
    public void CallkAirstrike_50() { Buy("airstrike_50"); }

    void Buy(string sku)
    {
        print("Billing: " + sku + " not paid");
    }
}
