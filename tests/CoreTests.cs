using System.Collections.Generic;
using Xunit;

public class CoreTests : GameTest
{
    [Fact]
    public void UsingAnItemIsRefusedWhenTheCountIsShort()
    {
        ItemManager.instance.SetItemCount((int)ItemID.Coin, 5);
        Assert.False(ItemManager.instance.UseItem(ItemID.Coin, 6));
        Assert.Equal(5, ItemManager.instance.GetItem(ItemID.Coin).Count);
        Assert.True(ItemManager.instance.UseItem(ItemID.Coin, 5));
        Assert.Equal(0, ItemManager.instance.GetItem(ItemID.Coin).Count);
    }

    [Fact]
    public void AnItemChangeReachesItsListenerUntilRemoved()
    {
        var seen = new List<int>();
        OnGameEvent listener = (sender, e) => seen.Add(((ItemCountChangeEvent)e).nums);
        GameEventDispatcher.addListener(ItemCountChangeEvent.name, listener);
        ItemManager.instance.AddItem(ItemID.Diamond, 3);
        GameEventDispatcher.removeListener(ItemCountChangeEvent.name, listener);
        ItemManager.instance.AddItem(ItemID.Diamond, 4);
        Assert.Equal(new[] { 3 }, seen);
    }

    [Fact]
    public void AnIntSavedKeyReadsBackAsString()
    {
        PlayerUtils.Save("k", 7);
        Assert.Equal("7", PlayerUtils.GetString("k"));
    }
}
