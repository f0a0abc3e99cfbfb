/*
 * Sends a top-up request and waits for the store's purchase-failed event. It then sends the
 * test-paid claim and a store receipt, and checks that neither raises gold. Both reply callbacks
 * are wrapped so the test records each reply while Player's own handlers still run. The finally
 * block removes the failure handler from the static event.
 */
using System;
using System.Collections.Generic;
using Messages;
using Xunit;

// Top-up: PayMsg -> PayMsgReply -> Player.OnPayMsgReply -> the store (GoogleIAB stand-in), which never completes.
public class BillingTests
{
    [Fact]
    public void TopUp_EndsUnpaid_AndServerRefusesPaidClaims()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.RegisterAndEnter("payer1", "secret1");
            int gold = Player.Instance.PLAYERSAVEINFO.gold;
            List<int> failed = new List<int>();
            Action<string, int> onFailed = (error, response) => failed.Add(response);
            // Subscribing before the PayMsg is sent ensures a quick failure is not missed.
            GoogleIABManager.purchaseFailedEvent += onFailed;
            try
            {
                NetworkManager.Instance.pay.SendMessage(new PayMsg { id = 1, type = "LANNEVIK_ANDROID" });
                Assert.True(client.Until(() => failed.Count > 0), client.ToString());

                // the editor's "test paid" claim and a store receipt: neither is taken as paid
                bool testPaidReply = false;
                IABSuccessMsgReply receipt = null;
                // The original callback is kept so the wrapper can forward the reply after noting
                // that it arrived.
                Action<testPaySuccessReply> player = NetworkManager.Instance.paySuccess.OnTRCallBack;
                NetworkManager.Instance.paySuccess.OnTRCallBack = r => { testPaidReply = true; player(r); };
                Action<IABSuccessMsgReply> playerIab = NetworkManager.Instance.IABSuccess.OnTRCallBack;
                NetworkManager.Instance.IABSuccess.OnTRCallBack = r => { receipt = r; playerIab(r); };
                NetworkManager.Instance.paySuccess.SendMessage(new testPaySuccess { payid = "p1" });
                NetworkManager.Instance.IABSuccess.SendMessage(new IABSuccessMsg { productId = "gold_60", developerPayload = "p1", orderId = "o1" });
                // Waits until both replies have come back.
                Assert.True(client.Until(() => testPaidReply && receipt != null), client.ToString());
                // Ten extra frames give any late gold update time to show before the compare.
                client.Frames(10);
                Assert.NotEqual("ok", receipt.result);
                Assert.Equal(gold, Player.Instance.PLAYERSAVEINFO.gold);
            }
            finally
            {
                // Without this removal, the static event would keep the handler, and the list,
                // after the test.
                GoogleIABManager.purchaseFailedEvent -= onFailed;
            }
        }
    }
}
