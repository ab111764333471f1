/*
 * Shows the current order as one DisplayOrderElement row per item and tracks delivery.
 * currentPlacedElements, givenAmount and confirmed are parallel lists sharing indices. AddedItem
 * raises a row's count. RefreshContentAmount pushes the counts into the rows, rereads their Valid
 * flags, tints the indicator and raises OnCompleteOrder once every row is met.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

using DG.Tweening;
using TMPro;

public class OrderDisplayer : MonoBehaviour
{
    private GeneratePackageOrder generator;

    [SerializeField]
    private GameObject elementPrefab;
    public List<DisplayOrderElement> currentPlacedElements = new List<DisplayOrderElement>();
    private List<int> givenAmount = new List<int>();
    private List<bool> confirmed = new List<bool>();
    [SerializeField]
    private Transform contentLayout;

    [SerializeField]
    private Image screenWipe;
    public bool WipingScreen;

    [SerializeField]
    private Image validIndicator;
    [SerializeField]
    private Color validColor;
    [SerializeField]
    private Color invalidColor;

    public bool AllValid
    {
        // An empty order never counts as complete.
        get { return (currentPlacedElements.Count != 0) && (confirmed.Contains(false) == false); }
    }

    public UnityEngine.Events.UnityEvent OnCompleteOrder;

    // Start is called before the first frame update
    void Start()
    {
        generator = GetComponent<GeneratePackageOrder>();
    }

    public void ClearCurrentElements()
    {
        foreach (DisplayOrderElement elem in currentPlacedElements)
            Destroy(elem.gameObject);

        currentPlacedElements = new List<DisplayOrderElement>();
    }

    public void RefreshScreen(List<OrderItem> newOrder)
    {
        // The flag stays true through both 0.25 s halves of the wipe, and GeneratePackageOrder
        // refuses new orders until the second fill finishes.
        WipingScreen = true;
        screenWipe.DOFillAmount(0, .25f).OnComplete(() =>
        {
            GetNewElements(newOrder);

            screenWipe.DOFillAmount(1, .25f).OnComplete(() =>
            {
                WipingScreen = false;
            });
        });
    }

    public void GetNewElements(List<OrderItem> newOrder)
    {
        ClearCurrentElements();
        givenAmount = new List<int>();
        confirmed = new List<bool>();

        foreach (OrderItem item in newOrder)
        {
            DisplayOrderElement elmnt = Instantiate(elementPrefab, contentLayout).GetComponent<DisplayOrderElement>();
            elmnt.Content = item;
            // Sets the row's tick and alpha for a count of 0 before the row is shown.
            elmnt.CheckConfirmation();

            currentPlacedElements.Add(elmnt);
            givenAmount.Add(0);
            confirmed.Add(false);
        }

        RefreshContentAmount();
    }

    public void RefreshContentAmount()
    {
        for (int i = 0; i < currentPlacedElements.Count; i++)
        {
            currentPlacedElements[i].CurrentAmount = givenAmount[i];
            confirmed[i] = currentPlacedElements[i].Valid;
        }

        validIndicator.DOKill();
        if (AllValid)
        {
            // GeneratePackageOrder's listener clears the order here, which calls GetNewElements
            // with an empty list and so reenters this method before the valid tint below starts.
            OnCompleteOrder.Invoke();
            validIndicator.DOColor(validColor, .25f).SetEase(Ease.InOutSine);
        }
        else
        {
            validIndicator.DOColor(invalidColor, .25f).SetEase(Ease.InOutSine);
        }
    }

    public void AddedItem(OrderItem.ColorType type)
    {
        for (int i = 0; i < currentPlacedElements.Count; i++)
        {
            if(currentPlacedElements[i].Content.Type == type)
            {
                givenAmount[i]++;
                // givenAmount keeps counting past the requirement while the row clamps: with
                // Amount 2, three adds leave givenAmount at 3 and the row at 2. Orders from
                // GenerateFixedSizeOrder have one row per colour, so at most one row matches.
                currentPlacedElements[i].CurrentAmount = givenAmount[i];
                confirmed[i] = currentPlacedElements[i].Valid;
            }
        }

        RefreshContentAmount();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
