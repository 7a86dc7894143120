// Stand-in for the game's purchase-verification server: accepts only receipts the billing stand-in issued.
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public static class ServerConstants
{
    public enum ResponceStatusCodes { Success, Failure }
}

public static class ServerCallHandler
{
    public static void VerifyInappPurchase(MonoBehaviour caller, string purchaseData, string signature,
        Action<ServerConstants.ResponceStatusCodes, string, string> callback)
    {
        caller.StartCoroutine(Verify(purchaseData, signature, callback));
    }

    static IEnumerator Verify(string purchaseData, string signature, Action<ServerConstants.ResponceStatusCodes, string, string> callback)
    {
        yield return null;
        Match m = Regex.Match(purchaseData ?? "", "\"productId\"\\s*:\\s*\"([^\"]*)\"");
        string productId = m.Success ? m.Groups[1].Value : "";
        if (Prime31.GoogleIAB.IsIssued(purchaseData, signature))
            callback(ServerConstants.ResponceStatusCodes.Success, "Purchase verified", productId);
        else
            callback(ServerConstants.ResponceStatusCodes.Failure, "Invalid purchase", productId);
    }

    public static void PrintMessageInLog(string message) => Debug.Log(message);
}
