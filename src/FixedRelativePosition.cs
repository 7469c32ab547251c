/*
 * Eases a UI element's anchored position each frame using unscaled time, so it still moves while
 * the game is paused. With an OffectTarget set through StartRevise, it heads for OriginPosition
 * shifted by OffectValue, added when isRight is true and subtracted otherwise. With no target, it
 * returns to OriginPosition.
 */
using UnityEngine;

public class FixedRelativePosition : MonoBehaviour
{
    public FixedRelativePosition OffectTarget;
    public RectTransform rect;
    public Vector2 OffectValue;
    public Vector2 OriginPosition;
    bool isRight;
    public float offectSpeed = 50f;

    // Use this for initialization
    void Start()
    {
        rect = GetComponent<RectTransform>();
    }


    public void StartRevise(Vector2 pos, FixedRelativePosition target, bool lr)
    {
        isRight = lr;
        OriginPosition = pos;
        OffectTarget = target;
    }

    // Update is called once per frame
    void Update()
    {
        if (OffectTarget != null)
        {
            // The lerp factor is offectSpeed × unscaled delta. At 50 and a 0.02 s frame the factor
            // is 1, so the element arrives in that frame.
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, GetNowSpaceing(), offectSpeed * Time.unscaledDeltaTime);
        }
        else
        {
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, OriginPosition, offectSpeed * Time.unscaledDeltaTime);
        }
    }

    public Vector2 GetNowSpaceing()
    {
        if (isRight)
        {
            return new Vector2(OriginPosition.x + OffectValue.x, OriginPosition.y + OffectValue.y);
        }
        else
        {
            return new Vector2(OriginPosition.x - OffectValue.x, OriginPosition.y - OffectValue.y);
        }
    }
    /// <summary>
    /// Gives the x of the right or left edge of a rect: its anchored x plus or minus half its
    /// scaled width.
    /// </summary>
    float GetXRealSpacing(RectTransform t, bool isRight)
    {
        if (isRight)
        {
            return t.anchoredPosition.x + t.sizeDelta.x * t.localScale.x * 0.5f;
        }
        else
        {
            return t.anchoredPosition.x - t.sizeDelta.x * t.localScale.x * 0.5f;
        }
    }

    float GetYRealSpacing(RectTransform t, bool isRight)
    {
        if (isRight)
        {
            return t.anchoredPosition.y + t.sizeDelta.y * t.localScale.y * 0.5f;
        }
        else
        {
            return t.anchoredPosition.y - t.sizeDelta.y * t.localScale.y * 0.5f;
        }
    }
}
