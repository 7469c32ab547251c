using System;
using UITween_OldVersion;

namespace eeGames.Widget
{
    /// <summary>
    /// The named UI tween: it keeps the fields, UITweenType and Show/Hide/SetShow/SetTarget/SetHide of
    /// UITween_Old (whose ChangeToNewVersion moves a tween over to it). The statics drive every active
    /// UITween with that name; callers that pause the game pass ignoreTimeScale so the tween runs on
    /// unscaled time whatever the component is set to.
    /// </summary>
    public class UITween : UITween_Old
    {
        public static void ShowTween(string tweenId, bool ignoreTimeScale = false)
        {
            ForName(tweenId, ignoreTimeScale, t => t.Show());
        }

        public static void HideTween(string tweenId, bool ignoreTimeScale = false)
        {
            ForName(tweenId, ignoreTimeScale, t => t.Hide());
        }

        public static new void SetTweenShow(string tweenId)
        {
            ForName(tweenId, false, t => t.SetShow());
        }

        public static new void SetTweenTarget(string tweenId)
        {
            ForName(tweenId, false, t => t.SetTarget());
        }

        public static new void SetTweenHide(string tweenId)
        {
            ForName(tweenId, false, t => t.SetHide());
        }

        private static void ForName(string tweenId, bool ignoreTimeScale, Action<UITween> play)
        {
            foreach (UITween tween in FindObjectsOfType<UITween>())
            {
                if (tween.tweenName != tweenId)
                    continue;
                bool own = tween.ignoreTimeScale;
                tween.ignoreTimeScale |= ignoreTimeScale;
                play(tween);
                tween.ignoreTimeScale = own;
            }
        }
    }
}
