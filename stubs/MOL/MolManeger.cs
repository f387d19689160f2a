// Stand-in for the MOL carrier-billing SDK (MolManeger): no payment page opens here, so nothing is ever paid.
using UnityEngine;

public class MolManeger
{
    public void molBuy(int partnerId, int gameId, string secret, int userId, string code)
    {
        Debug.Log("MOL purchase " + code + " not paid: carrier billing is not available");
    }
}
