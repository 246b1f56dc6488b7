/*
 * Shared price display for shop entries and the base class of ShopAvatarItem. Set decides between
 * the sale and normal layout from the two prices and toggles the matching objects and width. It
 * hides the title, description and sale text labels whose text is null or empty.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.gameLobbyLib;

public class ShopSaleItem : MonoBehaviour {
    public UIText title;
    public UIText cost;
    public UIText cost2;
    public UIText description;
    public UIText saleCost;
    public UIText saleDescription;

    public int saleWidth;
    public int notSaleWidth;

    public GameObject[] saleVisible;
    public GameObject[] notSaleVisible;

    LayoutElement le;

    void Awake()
    {
        // Set needs this LayoutElement, so it can only be called after Awake.
        le = GetComponent<LayoutElement>();
    }
    public void Set(int price, int fullPrice,
        string saleDesc = null, string title = null, string description = null)
    {
        bool sale = price < fullPrice;

        le.minWidth = sale ? saleWidth : notSaleWidth;
        for (int i = 0; i < saleVisible.Length; i++)
        {
            saleVisible[i].SetActive(sale);
        }

        for (int i = 0; i < notSaleVisible.Length; i++)
        {
            notSaleVisible[i].SetActive(!sale);
        }

        // Optional labels are tested with Unity's object-to-bool check, so unassigned ones are
        // skipped.
        if (this.title)
        {
            this.title.gameObject.SetActive(!string.IsNullOrEmpty(title));
            this.title.text = title;
        }

        if (this.description)
        {
            this.description.gameObject.SetActive(!string.IsNullOrEmpty(description));
            this.description.text = description;
        }

        // Price 50 with fullPrice 75 is a sale: cost shows 75 and saleCost shows 50. Equal prices
        // show price in both cost labels.
        cost.text = cost2.text = "" + (sale ? fullPrice : price);
        if (sale)
        {
            if (saleDescription != null)
            {
                this.saleDescription.gameObject.SetActive(!string.IsNullOrEmpty(saleDesc));
                this.saleDescription.text = saleDesc;
            }

            saleCost.text = "" + price;
        }
    }
}
