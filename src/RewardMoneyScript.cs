/*
 * Grants coin rewards and animates the numbers. LevelRewardMultiply takes the money earned in the
 * current level and adds it to the values shown by Oextrat and Totaltext through their count
 * animations. It then credits the money through RewardMoney and hides this object by scaling it to
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using eeGames.Widget;
using DG.Tweening;

public class RewardMoneyScript : MonoBehaviour
    {
        public Text showMoney;
        public Text Extratext;
        public TextChangeAnimation Oextrat;
        public TextChangeAnimation Oextrat2;
        public TextChangeAnimation Totaltext;
    
        /// <summary>
        /// Credits the money first. Then, if a text is set, it shows "+money" and replays every
        /// UITween on that text.
        /// </summary>
        public void RewardMoney(int money)
        {
            Main.EarnMoney(money, true);
            if(showMoney)
            {
                showMoney.text = "+" + money;
                showMoney.gameObject.SetActive(true);
                UITween[] uits = showMoney.GetComponents<UITween>();
                for(int i=0;i<uits.Length;i++)
                {
                    uits[i].SetShow();
                    // Each tween's SetShow runs now, and its Show runs 0.1 s later through a
                    // DOTween delayed call.
                    DOVirtual.DelayedCall(0.1f, uits[i].Show);
                }
            }
        }
        public void LevelRewardMultiply()
        {
            int comeMoney = CarParkGameRule.instanse.uiCtrl.nowGameGetMoney*1;
            // The base values are read from the displayed text, so a count still running adds to
            // the number it has reached.
            int OextratNums = (int)Oextrat.GetNume() + comeMoney;
            Oextrat.ChangeNum(OextratNums);
            Debug.Log("额外奖励1：" + OextratNums);
            int TotaltextNums = (int)Totaltext.GetNume() + comeMoney;
            Totaltext.ChangeNum(TotaltextNums);
            Debug.Log("额外奖励2：" + TotaltextNums);
            RewardMoney(comeMoney);
            this.gameObject.transform.localScale=Vector3.zero;
        }
    }
