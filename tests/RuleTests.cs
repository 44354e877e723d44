/*
 * Checks single game rules on objects built by hand in an empty world: the combat text for each
 * action code, item cost and weight by quantity, and how a one-spot client draws an order and cuts
 * it as patience runs down.
 */
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void CombatMessageNamesEachActionAndNothingForAnUnknownCode()
    {
        var m = new CombatMessage();
        Assert.Equal("A has targeted B!!!", m.Notification("A", "B", 0));
        Assert.Equal("A is attacking B!!!", m.Notification("A", "B", 1));
        Assert.Equal("A is defending B!!!", m.Notification("A", "B", 2));
        Assert.Equal("B has had thier cookies stolen!!!", m.Notification("A", "B", 3));
        Assert.Equal("A has Raided B's Safe House!!!", m.Notification("A", "B", 4));
        // An action code outside 0 to 4 yields an empty string.
        Assert.Equal("", m.Notification("A", "B", 5));
    }

    [Fact]
    public void ChooseItemSetsCostAndWeightForTheQuantity()
    {
        Play.Empty();
        var item = new GameObject("item").AddComponent<GameItem>();
        item.ChooseItem(Items.CHOCOLATECHIP, 3);
        // Chocolate chip costs 70 and weighs 2 a unit: 3 units give 210 and 6; banana costs 100 a
        // unit.
        Assert.Equal(210, item.GetCost());
        Assert.Equal(6f, item.GetWeight());
        item.ChooseItem(Items.BANANA, 2);
        Assert.Equal(200, item.GetCost());
    }

    /// <summary>
    /// A client with one spot, so every per-spot array has one element; Play.Empty(7) fixes the
    /// random draws before BaseStart(0).
    /// </summary>
    static BaseClient OneSpotClient()
    {
        Play.Empty(7);
        var g = new GameObject("client");
        g.AddComponent<Rigidbody>();
        B.Go("spot", g);
        var client = g.AddComponent<BaseClient>();
        client.Trigger = new GameObject("marker");
        client.Trigger.AddComponent<ClientTrigger>();
        client.itemRequested = new int[1]; client.quantity = new int[1]; client.maxquantity = new int[1];
        client.Cash = new int[1]; client.ItemNAME = new string[1]; client.timer = new float[1];
        client.patiencetimer = new float[1]; client.Ready = new bool[1]; client.Purchased = new bool[1];
        client.BaseStart(0);
        return client;
    }

    [Fact]
    public void NewOrderDrawsAnItemAQuantityAndPayOfAHundredAUnit()
    {
        var c = OneSpotClient();
        c.NewOrder(0);
        // The item is drawn from 0 to 6 and the quantity from 15 to 34; pay is 100 a unit, so 20
        // units bring 2000; patience starts at 30.
        Assert.InRange(c.itemRequested[0], 0, 6);
        Assert.InRange(c.quantity[0], 15, 34);
        Assert.Equal(100 * c.quantity[0], c.Cash[0]);
        Assert.Equal(((Items)c.itemRequested[0]).ToString(), c.ItemNAME[0]);
        Assert.True(c.Ready[0]);
        Assert.Equal(30f, c.patiencetimer[0]);
    }

    [Fact]
    public void PatienceCutsAQuarterOnceInEachBand()
    {
        var c = OneSpotClient();
        c.NewOrder(0);
        c.quantity[0] = 20; c.Cash[0] = 2000;
        // Patience values 20, 12 and 5 each cut once, while 25 and 18 cut nothing. Each cut
        // matches removing a quarter by integer division: 15 − 15/4 = 12, and 1125 − 1125/4 = 844.
        int[] expected = { 20, 15, 15, 12, 9 }, pay = { 2000, 1500, 1500, 1125, 844 };
        float[] patience = { 25, 20, 18, 12, 5 };
        for (int i = 0; i < patience.Length; i++)
        {
            c.patiencetimer[0] = patience[i];
            c.BaseUpdate(0);
            Assert.Equal(expected[i], c.quantity[0]);
            Assert.Equal(pay[i], c.Cash[0]);
        }
    }

    [Fact]
    public void PatienceBandsAreCutAgainForTheNextOrderAndARestartKeepsTheSupplierLog()
    {
        var c = OneSpotClient();
        c.lastSupplier[0] = 1;
        for (int order = 0; order < 2; order++)
        {
            c.NewOrder(0);
            c.quantity[0] = 20; c.Cash[0] = 2000;
            foreach (var p in new[] { 20f, 12f, 5f }) { c.patiencetimer[0] = p; c.BaseUpdate(0); }
            Assert.Equal((9, 844), (c.quantity[0], c.Cash[0]));
        }
        // Calling BaseStart again leaves lastSupplier as it was.
        c.BaseStart(0);
        Assert.Equal(1, c.lastSupplier[0]);
    }
}
