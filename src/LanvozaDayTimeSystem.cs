using UnityEngine;

/// <summary>
/// The time of day in the driving scene. dayTimeDatas holds the preset hours (0-24) a scene can
/// switch to; nowTime is the hour in force, which the bike's lights check (CarMachineCtrl).
/// </summary>
public class LanvozaDayTimeSystem : MonoBehaviour {
    private static LanvozaDayTimeSystem sington;

    public static LanvozaDayTimeSystem GetSington() {
        return sington;
    }

    public float[] dayTimeDatas = { 12 };
    public float nowTime = 12;

    void Awake() {
        sington = this;
    }

    public void ChangeDayTimeData(int index) {
        nowTime = dayTimeDatas[index];
    }
}
