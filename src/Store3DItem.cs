using UnityEngine;

/// <summary>
/// An item of the car select carousel: its title and price.
/// </summary>
public class Store3DItem : MonoBehaviour
{
    [SerializeField]
    private string _title;

    [SerializeField]
    private int _price;

    [SerializeField]
    private bool _canBuyInStore = true;

    public string Title
    {
        get { return LocaleContainer.Process(_title); }
    }

    public int Price
    {
        get { return _price; }
    }

    public bool canBuyInStore
    {
        get { return _canBuyInStore; }
    }

    public virtual void OnClickItem()
    {
    }
}
