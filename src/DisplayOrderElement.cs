/*
 * Shows one row of an order screen. Content shows an item's colour swatch and required amount.
 * CurrentAmount shows how many were delivered, clamps to the requirement and reruns
 * CheckConfirmation, which sets Valid, the tick and a faded alpha once the requirement is met.
 * Content must be assigned before CurrentAmount or CheckConfirmation is used, since both read
 * content.Amount.
 */
using UnityEngine;
using TMPro;

using UnityEngine.UI;

public class DisplayOrderElement : MonoBehaviour
{
    private OrderItem content;
    public OrderItem Content
    {
        get { return content; }
        set
        {
            content = value;
            SetImage(content.Type);
            amountNeededText.text = content.Amount.ToString();
        }
    }
    private CanvasGroup cGroup;

    [SerializeField]
    private Image itemShower;
    [SerializeField]
    private TextMeshProUGUI amountNeededText;

    [SerializeField]
    private int currentAmount;
    public int CurrentAmount
    {
        get { return currentAmount; }
        set {
            // Delivered counts never exceed the requirement: with Amount 3, a value of 5 is stored
            // and shown as 3.
            currentAmount = Mathf.Clamp(value, 0, content.Amount);
            currentAmountText.text = currentAmount.ToString();
            CheckConfirmation();
        }
    }
    [SerializeField]
    private TextMeshProUGUI currentAmountText;

    [SerializeField]
    private Image confirmationTick;

    public bool Valid;

    private void Awake()
    {
        cGroup = GetComponent<CanvasGroup>();
    }

    public void SetImage(OrderItem.ColorType type)
    {
        switch (type)
        {
            case OrderItem.ColorType.Red:
                itemShower.color = Color.red;
                break;
            case OrderItem.ColorType.Blue:
                itemShower.color = Color.blue;
                break;
            case OrderItem.ColorType.Green:
                itemShower.color = Color.green;
                break;
            case OrderItem.ColorType.Cyan:
                itemShower.color = Color.cyan;
                break;
            case OrderItem.ColorType.Yellow:
                itemShower.color = Color.yellow;
                break;
            case OrderItem.ColorType.Pink:
                itemShower.color = Color.magenta;
                break;
            case OrderItem.ColorType.White:
                itemShower.color = Color.white;
                break;
            case OrderItem.ColorType.Gray:
                itemShower.color = Color.gray;
                break;
            case OrderItem.ColorType.Black:
                // Black uses a dark gray of 0.15 per channel rather than pure black.
                itemShower.color = new Color(.15f, .15f, .15f, 1);
                break;
            default:
                // A type without a case leaves the previous swatch colour in place.
                break;
        }
    }

    public void CheckConfirmation()
    {
        // Because of the clamp in CurrentAmount, this holds exactly when currentAmount equals
        // content.Amount.
        Valid = currentAmount >= content.Amount;

        confirmationTick.gameObject.SetActive(currentAmount >= content.Amount);
        // A completed row drops to half alpha; an open row stays fully opaque.
        cGroup.alpha = (currentAmount >= content.Amount) ? .5f : 1;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
