using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// The panel at the end of a free-mode drive. It shows the coins the checkpoints paid in this
/// session; each checkpoint has paid its coins already (FreeModeReward), so nothing is paid here.
/// </summary>
public class FreeModeRewardPanel : MonoBehaviour {
    public Text rewardText;

    public void initRewardPanel(int coins) {
        TextChangeAnimation.ChangeNum(rewardText, coins);
        MasterAudio.PlaySound("GetReward");
    }
}
