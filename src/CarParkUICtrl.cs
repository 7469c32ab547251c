using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The driving HUD: the clock, the next star time, the info line, the goods count, the skip button
/// and the driving controls, and the pause, fail and win panels with the win coin texts.
/// </summary>
public class CarParkUICtrl : MonoBehaviour {
    public Text timeText;
    public Text starTimeText;
    public Text infoText;
    public Text goodText;
    public GameObject skipButton;
    public GameObject controlUI;

    public GameObject pausePanel;
    public GameObject failPanel;
    public GameObject winPanel;

    public Text starMoneyText;
    public Text timeMoneyText;
    public Text starInfoText;
    public Text timeInfoText;
    public Text totalMoneyText;
    /// <summary>
    /// The coins the last win paid (star money plus time bonus).
    /// </summary>
    public int nowGameGetMoney;

    void Update() {
        if (timeText != null && CarParkGameRule.instanse != null) {
            timeText.text = TimeString(CarParkGameRule.instanse.time);
        }
    }

    /// <summary>
    /// Whole seconds as m:ss, e.g. 75.8 gives "1:15".
    /// </summary>
    static string TimeString(float time) {
        int seconds = Mathf.Max(0, (int)time);
        return seconds / 60 + ":" + (seconds % 60).ToString("00");
    }

    public void FreashStarTime(float time) {
        starTimeText.text = TimeString(time);
    }

    public void ShowInfo(string info) {
        infoText.text = info;
        infoText.gameObject.SetActive(true);
    }

    public void FreashGoodData(string data) {
        goodText.text = data;
    }

    public void SetSkipButtonState(bool show) {
        skipButton.SetActive(show);
    }

    public void SetControlShow(bool show) {
        controlUI.SetActive(show);
    }

    public void OpenPause() {
        pausePanel.SetActive(true);
    }

    public void ClosePause() {
        pausePanel.SetActive(false);
    }

    public void OpenFail() {
        failPanel.SetActive(true);
    }

    public void OpenWin() {
        winPanel.SetActive(true);
    }

    /// <summary>
    /// The coin texts count up to their values where they carry a TextChangeAnimation.
    /// </summary>
    public void SetWinInfo(int starMoney, int timeMoney, string starInfo, string timeInfo) {
        nowGameGetMoney = starMoney + timeMoney;
        starInfoText.text = starInfo;
        timeInfoText.text = timeInfo;
        TextChangeAnimation.ChangeNum(starMoneyText, starMoney);
        TextChangeAnimation.ChangeNum(timeMoneyText, timeMoney);
        TextChangeAnimation.ChangeNum(totalMoneyText, nowGameGetMoney);
    }
}
