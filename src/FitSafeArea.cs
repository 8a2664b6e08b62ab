/*
 * Pulls this RectTransform's edges inward once at start by the insets that
 * welvabex.LyGames.getSafeInsets returns. Right and top move the top-right corner in, and left and
 * bottom move the bottom-left corner in.
 */
using UnityEngine;

public class FitSafeArea : MonoBehaviour
{
    private void Start()
    {
        this._selfRect = base.GetComponent<RectTransform>();
        welvabex.Rect safeInsets = welvabex.LyGames.getSafeInsets();
        this._selfRect.offsetMax -= new Vector2(safeInsets.right, safeInsets.top);
        this._selfRect.offsetMin += new Vector2(safeInsets.left, safeInsets.bottom);
    }

    private RectTransform _selfRect;

    private struct SafeArea
    {
        public int left;

        public int top;

        public int right;

        public int bottom;
    }
}
