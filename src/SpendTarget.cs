/// <summary>
/// Something a spend button pays for; it reports whether payment is possible and its type.
/// </summary>
public interface SpendTarget {
    void OnSpendButton();
    bool CanPay();
    SpendTargetType GetSpendType();
}
