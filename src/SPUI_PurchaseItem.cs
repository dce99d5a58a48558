/*
 * Fills one purchase entry with its count and price labels, icon sprite and once-only badge, and
 * hides the original-price label. It keeps the id in ID.
 */
using UnityEngine;

public class SPUI_PurchaseItem : MonoBehaviour
{

    public int ID { get; private set; }
    public void SetInfo(int id, int count, string price, bool discount, string icon, bool onlyOnce)
    {
        

        ID = id;

        transform.FindChild("LB_Count").GetComponent<UILabel>().text = count.ToString();
        transform.FindChild("LB_Price").GetComponent<UILabel>().text = price;
        

        transform.FindChild("LB_OPrice").gameObject.SetActive(false);




        transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;


        transform.FindChild("OnlyOne").gameObject.SetActive(onlyOnce);

    }
}
