using UnityEngine;

//? Sort of obsolete.

public class GearbotMerchant : Dispatcher, SpendTarget {
    public int cost;
    public int maxPayments;
    public string textKey;
    public string textPaymentKey;
    public string textPaidKey;
    public event Callback onPaymentReceived;

    void SpendTarget.OnSpendButton(){}

    public void MerchantActivate(Dispatcher sender){}

    public void MerchantDeactivate(Dispatcher sender){}

    void Start(){}
}
