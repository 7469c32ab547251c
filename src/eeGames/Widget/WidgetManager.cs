using System.Collections.Generic;
using UnityEngine;

namespace eeGames.Widget
{
    /// <summary>
    /// The stack of open panels. Push loads the named panel from Resources/Widget onto the first
    /// Canvas and puts it on top; Pop closes it and shows again the panel below. A panel destroyed
    /// by a scene load leaves the stack.
    /// </summary>
    public class WidgetManager
    {
        private static WidgetManager instance;
        public static WidgetManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new WidgetManager();
                return instance;
            }
        }

        private List<GameObject> stack = new List<GameObject>();

        public int nowStackSize
        {
            get
            {
                stack.RemoveAll(w => w == null);
                return stack.Count;
            }
        }

        /// <param name="isTween">play the panel's UITweens in</param>
        /// <param name="hideLast">switch off the panel below while this one is on top</param>
        /// <param name="freezeTime">hold game time still while the panel is open</param>
        /// <param name="keepOnLoad">keep the panel across scene loads</param>
        public void Push(WidgetName name, bool isTween, bool hideLast = false, bool freezeTime = false, bool keepOnLoad = false)
        {
            if (hideLast && nowStackSize > 0)
                stack[stack.Count - 1].SetActive(false);
            Canvas canvas = Object.FindObjectOfType<Canvas>();
            GameObject widget = Object.Instantiate(Resources.Load<GameObject>("Widget/" + name), canvas != null ? canvas.transform : null, false);
            widget.name = name.ToString();
            stack.Add(widget);
            if (isTween)
                foreach (UITween tween in widget.GetComponentsInChildren<UITween>())
                    tween.Show();
            if (freezeTime)
                TimeManager.FreezeTime(widget);
            if (keepOnLoad)
                Object.DontDestroyOnLoad(widget);
        }

        /// <param name="isTween">play the panel's UITweens out before it goes</param>
        public void Pop(WidgetName name, bool isTween)
        {
            GameObject widget = stack.FindLast(w => w != null && w.name == name.ToString());
            if (widget == null)
                return;
            stack.Remove(widget);
            TimeManager.UnFreezeTime(widget);
            float wait = 0f;
            if (isTween)
                foreach (UITween tween in widget.GetComponentsInChildren<UITween>())
                {
                    tween.Hide();
                    wait = Mathf.Max(wait, tween.hideDelayTime + tween.hideTime);
                }
            Object.Destroy(widget, wait);
            if (nowStackSize > 0)
                stack[stack.Count - 1].SetActive(true);
        }
    }
}
