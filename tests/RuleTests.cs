/*
 * Checks the order, row, button and timer rules directly on the level's components, without
 * playing through input. Orders are generated many times to test their bounds, rows are fed more
 * items than they need, the order button is asked while an order shows, during its wipe and with a
 * box in place, and the timer text is set from raw seconds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, through the level's own objects.
/// </summary>
public class RuleTests
{
    [Fact]
    public void OrdersNeverRepeatAColourStayInBoundsAndCountOnlyTheKeptItems()
    {
        Play.Level();
        GeneratePackageOrder generator = Play.Find<GeneratePackageOrder>();
        // Twenty orders with the .6 second wait between them give the random bounds many chances
        // to be broken.
        for (int i = 0; i < 20; i++)
        {
            generator.GenerateNewOrder();
            Play.Do("wait .6");
            List<OrderItem> order = generator.currentOrderItem;
            Assert.InRange(order.Count, 1, 5);
            Assert.Equal(order.Count, order.Select(o => o.Type).Distinct().Count());
            Assert.All(order, o => Assert.InRange(o.Amount, 1, 3));
        }
        // Asking for 9 rows yields fewer than 9, while the item total still equals the sum of the
        // row amounts.
        generator.GenerateFixedSizeOrder(9);
        Assert.True(generator.currentOrderItem.Count < 9);
        Assert.Equal(generator.currentOrderItem.Sum(o => o.Amount), generator.CurrentOrderItemAmount);
    }

    [Fact]
    public void RowsClampTheirCountAndOnlyAnOrderWithEveryRowFullIsComplete()
    {
        Play.Level();
        OrderDisplayer displayer = Play.Find<OrderDisplayer>();
        Assert.False(displayer.AllValid);
        displayer.GetNewElements(new List<OrderItem> { new OrderItem { Type = OrderItem.ColorType.Red, Amount = 2 }, new OrderItem { Type = OrderItem.ColorType.Blue, Amount = 1 } });
        // Three reds against a need of two: the count stops at 2, the tick shows and the row fades
        // to .5, but Blue is still short so the order is not complete.
        for (int i = 0; i < 3; i++)
            displayer.AddedItem(OrderItem.ColorType.Red);
        DisplayOrderElement red = displayer.currentPlacedElements[0];
        Assert.Equal(2, red.CurrentAmount);
        Assert.Equal("2", red.Get<TMPro.TextMeshProUGUI>("currentAmountText").text);
        Assert.True(red.Get<UnityEngine.UI.Image>("confirmationTick").gameObject.activeSelf);
        Assert.Equal(.5f, red.GetComponent<CanvasGroup>().alpha);
        Assert.False(displayer.AllValid);
    }

    [Fact]
    public void NoNewOrderWhileOneIsShownUnlessForcedNorDuringTheWipeNorWithABoxInPlace()
    {
        Play.Level();
        OrderGetButton button = Play.Find<OrderGetButton>();
        GeneratePackageOrder generator = Play.Find<GeneratePackageOrder>();
        button.AskForOrder();
        List<OrderItem> first = generator.currentOrderItem;
        // Even a forced request during the .6 second wipe keeps the first order; after it, only a
        // forced request replaces it.
        button.AskForOrder(true);
        Assert.Same(first, generator.currentOrderItem);
        Play.Do("wait .6");
        button.AskForOrder();
        Assert.Same(first, generator.currentOrderItem);
        button.AskForOrder(true);
        Assert.NotSame(first, generator.currentOrderItem);

        Play.Do("wait .6");
        List<OrderItem> second = generator.currentOrderItem;
        // A box in place blocks even a forced request.
        generator.BoxInPlace = true;
        button.AskForOrder(true);
        Assert.Same(second, generator.currentOrderItem);
    }

    [Fact]
    public void AUsableObjectWithUseDisabledNeverGlowsNorIsUsed()
    {
        Play.Level();
        GameObject.Find("Order Button").GetComponent<UsableObject>().SetEnabled(false);
        Play.Do("+D", "wait 1", "-D", "E", "wait .6");
        Assert.False(Play.Glows(Play.Find<OrderGetButton>()));
        Assert.False(Play.Find<GeneratePackageOrder>().orderDisplayed);
    }

    [Fact]
    public void TimerShowsMinutesAndSecondsPadded()
    {
        Play.Level();
        // 125 seconds show as "02:05", 600 as "10:00" and 9 as "00:09", both parts padded to two
        // digits.
        foreach (var (seconds, shown) in new[] { (125, "02:05"), (600, "10:00"), (9, "00:09") })
        {
            TimerManager.instance.CurrentTime = seconds;
            Assert.Equal(shown, Play.Text("Timer"));
        }
    }
}
