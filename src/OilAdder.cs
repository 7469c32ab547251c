using UnityEngine;

/// <summary>
/// The bike's fuel gauge. The tank level is kept in PlayerPrefs as a percent of a full tank (full
/// at first); IsRealMoneyOilBuyState tells whether fuel was bought for real money, which the store
/// leaves unset.
/// </summary>
public class OilAdder {
    private static OilAdder sington;

    public static OilAdder GetSington() {
        if (sington == null)
            sington = new OilAdder();
        return sington;
    }

    public float OilPesent() {
        return PlayerPrefs.GetFloat("OilPesent", 100);
    }

    public void FillUp() {
        PlayerPrefs.SetFloat("OilPesent", 100);
    }

    public bool IsRealMoneyOilBuyState {
        get { return PlayerPrefs.GetInt("RealMoneyOilBuyState", 0) == 1; }
    }
}
