/*
 * Checks the in-app purchase flow against the test store, and the web request timeout. The
 * purchase test loads the item and product tables from resources, initialises billing, and buys
 * the first in-app product twice. The first purchase is left unpaid and fails; the second is paid
 * through FakeStore and succeeds. The timeout test maps a host name to a local listener that
 * accepts the connection but never replies.
 */
using System.Collections.Generic;
using tangent.tomrun.billing;
using tangent.tomrun.data;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The billing path that a real-money purchase rests on, and the web requests.
public class ServicesTests : Fresh
{
    [Fact]
    public void CashPurchaseFailsUnpaidAndSucceedsOnlyWithAValidatedReceipt()
    {
        new GameObject("SharedData").AddComponent<SharedData>();
        ItemDataManager.Instance.SetData(Resources.Load<TextAsset>("GameData/" + (int)DataGID.GameDataGID.ITEM).text);
        ProductDataManager.Instance.SetData(Resources.Load<TextAsset>("GameData/" + (int)DataGID.GameDataGID.PRODUCT).text);
        // The first product of the in-app list is bought both times, so both results concern one
        // ID.
        int id = ProductDataManager.Instance.GetInAppProductList()[0].ID;
        bool? initialised = null;
        BillingManager.Instance.InitBilling(ok => initialised = ok);

        var results = new List<(ProductData, BillingManager.BILLING_RESULT)>();
        BillingManager.Instance.PurchaseProduct(id, (p, r) => results.Add((p, r)));
        // Only the second purchase is paid.
        FakeStore.PayNextPurchase();
        BillingManager.Instance.PurchaseProduct(id, (p, r) => results.Add((p, r)));

        // Initialisation and both purchases have reported back by the time the assertions run.
        Assert.True(initialised);
        Assert.Equal(2, results.Count);
        Assert.Equal(BillingManager.BILLING_RESULT.Fail, results[0].Item2);
        Assert.Equal(BillingManager.BILLING_RESULT.Success, results[1].Item2);
        Assert.Equal(id, results[1].Item1.ID);
        // The state records the product ID and 0, meaning paid but not yet granted; granting it is
        // left to the store screen.
        Assert.Equal(id + ";0", SharedData.Instance.inAppPurchaseState);   // paid, not yet granted
    }

    [Fact]
    public void AWebRequestTimesOutAfterItsSeconds()
    {
        var server = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0); // takes the request, never answers
        server.Start();
        Engine.HostMap["slow.example"] = server.LocalEndpoint.ToString();
        bool? timedOut = null;
        new GameObject("WWW").AddComponent<tangent.tomrun.www.WWWManager>().RequestWWW_Get("http://slow.example/", (t, www) => timedOut = t, 1f);
        // 1.1 seconds is past the request's 1-second limit, so the callback must already have
        // reported a timeout.
        Engine.RunSeconds(1.1f);
        server.Stop();
        Assert.True(timedOut);
    }
}
