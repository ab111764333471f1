/*
 * Builds random package orders and keeps the current one. GenerateFixedSizeOrder fills
 * currentOrderItem with random colours and amounts, drops repeated colours, totals the amounts and
 * hands the list to the sibling OrderDisplayer to show. When the displayer reports a complete
 * order, OrderFilledEventRebound raises OnOrderFilled and clears the order. Generation is refused
 * while the screen wipe runs or BoxInPlace is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneratePackageOrder : MonoBehaviour
{
    public List<OrderItem> currentOrderItem = new List<OrderItem>();

    public int minOrderAmount = 1;
    public int maxOrderAmount = 5;
    public int minItemAmount = 1;
    public int maxItemAmount = 3;

    private OrderDisplayer displayer;

    public bool orderDisplayed;
    public int CurrentOrderItemAmount;

    public int CurrentOrderScore
    {
        get { return CalculateOrderScore(); }
    }

    [SerializeField]
    private int debugListGenerateSize = 4;

    public bool BoxInPlace;

    public UnityEngine.Events.UnityEvent OnGenerate;
    public UnityEngine.Events.UnityEvent OnOrderFilled;

    // Start is called before the first frame update
    void Start()
    {
        displayer = GetComponent<OrderDisplayer>();
        // The displayer must sit on the same GameObject; its completion event is what drives
        // OnOrderFilled.
        displayer.OnCompleteOrder.AddListener(OrderFilledEventRebound);
    }
    void OrderFilledEventRebound()
    {
        OnOrderFilled.Invoke();
        ClearOrder();
    }

    [ContextMenu("Generate New Order/Random Size")]
    public void GenerateNewOrder()
    {
        // The int overload of Random.Range excludes its maximum, hence the +1: with the defaults
        // the size is 1 to 5.
        int orderSize = Random.Range(minOrderAmount, maxOrderAmount + 1);
        GenerateFixedSizeOrder(orderSize);
    }

    [ContextMenu("Generate New Order/Fixed Size")]
    private void DebugFixedSize()
    {
        GenerateFixedSizeOrder(debugListGenerateSize);
    }

    public void GenerateFixedSizeOrder(int size)
    {
        if (displayer.WipingScreen || BoxInPlace)
            return;
        
        currentOrderItem = new List<OrderItem>();
        CurrentOrderItemAmount = 0;

        for (int i = 0; i < size; i++)
        {
            OrderItem item = new OrderItem();

            // Picks an int from 0 to 8 and casts it to ColorType.
            item.Type = (OrderItem.ColorType)Random.Range(0, 9);
            item.Amount = Random.Range(minItemAmount, maxItemAmount + 1);
            currentOrderItem.Add(item);
        }

        // Repeated colours are dropped before summing, so CurrentOrderItemAmount counts only the
        // items kept.
        CheckDuplicates();
        foreach (OrderItem item in currentOrderItem)
            CurrentOrderItemAmount += item.Amount;
        displayer.RefreshScreen(currentOrderItem);
        OnGenerate.Invoke();
        // OrderGetButton reads this flag and ignores requests while it is set, unless forced.
        orderDisplayed = true;
    }

    private int CalculateOrderScore()
    {
        if (currentOrderItem.Count == 0)
            return 0;

        int score = 0;

        foreach (OrderItem item in currentOrderItem)
        {
            // Each amount is weighted by the item count, so the score is the amount total times
            // the count, e.g. amounts 3 and 1 give (3+1)*2 = 8.
            score += item.Amount * currentOrderItem.Count;
        }

        return score;
    }

    public void ClearOrder()
    {
        currentOrderItem = new List<OrderItem>();
        displayer.GetNewElements(currentOrderItem);

        orderDisplayed = false;
    }

    /// <summary>
    /// Keeps the first item of each colour in order: Red 2, Blue 1, Red 3 becomes Red 2, Blue 1.
    /// </summary>
    private void CheckDuplicates()
    {
        List<OrderItem.ColorType> checkList = new List<OrderItem.ColorType>();
        List<OrderItem> oldList = new List<OrderItem>(currentOrderItem);
        currentOrderItem = new List<OrderItem>();

        for (int i = 0; i < oldList.Count; i++)
        {
            OrderItem item = oldList[i];

            if (!checkList.Contains(item.Type))
            {
                checkList.Add(item.Type);
                currentOrderItem.Add(item);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
