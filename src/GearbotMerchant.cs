using UnityEngine;

//? Sort of obsolete.

public class GearbotMerchant : Dispatcher, SpendTarget {
    public int cost;
    public int maxPayments;
    public string textKey;
    public string textPaymentKey;
    public string textPaidKey;
    public event Callback onPaymentReceived;

    int mPayments;

    // Takes the cost from the player's gears and reports the payment.
    void SpendTarget.OnSpendButton(){
        if (!((SpendTarget)this).CanPay()) return;
        Purchase.Inst.SpendMoney(cost);
        ++mPayments;
        if (onPaymentReceived != null) onPaymentReceived(this);
    }
    bool SpendTarget.CanPay(){
        return mPayments < maxPayments && Purchase.Inst.savedGearData.sync_gearCount.current >= cost;
    }
    SpendTargetType SpendTarget.GetSpendType(){
        return SpendTargetType.SpendGears;
    }

    // While active, the player's action button pays this merchant.
    public void MerchantActivate(Dispatcher sender){
        CordyInput.Inst.PushSpendTarget(this);
    }

    public void MerchantDeactivate(Dispatcher sender){
        CordyInput.Inst.PopSpendTarget(this);
    }

    void Start(){}
}
