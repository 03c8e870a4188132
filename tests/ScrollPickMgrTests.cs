/*
 * Checks the arrows ScrollPickMgr shows at the ends of a scroll rect, and its glide to the end.
 * Make builds one from its prefab, scrollable on one axis, with a 100 unit viewport and 300 unit
 * content. It sets the normalized position and steps a frame so the arrows are set before the
 * checks.
 */
using UnityEngine;
using Xunit;

public class ScrollPickMgrTests
{
	/// <summary>A ScrollPickMgr from its prefab on one axis, with content three times the viewport.</summary>
	static ScrollPickMgr Make(bool bVertical, float fNormal)
	{
		Engine.Reset();
		var pick = Object.Instantiate(Resources.Load<GameObject>("ScrollPickMgr")).GetComponent<ScrollPickMgr>();
		pick.sr.vertical = bVertical;
		pick.sr.horizontal = !bVertical;
		pick.sr.viewport = new GameObject("viewport").transform as RectTransform;
		pick.sr.content = new GameObject("content").transform as RectTransform;
		pick.sr.viewport.sizeDelta = new Vector2(100, 100);
		pick.sr.content.sizeDelta = new Vector2(300, 300);
		pick.sr.verticalNormalizedPosition = pick.sr.horizontalNormalizedPosition = fNormal;
		Engine.Step();
		return pick;
	}

	[Fact]
	public void VerticalArrowsHideAtTheirEnds()
	{
		// Vertical position 1 is the top, so the top arrow hides and the bottom one shows; the
		// left arrow stays hidden on a vertical scroll.
		var pick = Make(true, 1f);
		Assert.False(pick.rtTopPick.gameObject.activeSelf);
		Assert.True(pick.rtBottomPick.gameObject.activeSelf);
		Assert.False(pick.rtLeftPick.gameObject.activeSelf);

		pick.sr.verticalNormalizedPosition = 0f;
		pick.OnChangeScroll();
		Assert.True(pick.rtTopPick.gameObject.activeSelf);
		Assert.False(pick.rtBottomPick.gameObject.activeSelf);

		// Content smaller than the viewport can't scroll, so both arrows hide.
		pick.sr.content.sizeDelta = new Vector2(50, 50);
		pick.OnChangeScroll();
		Assert.False(pick.rtTopPick.gameObject.activeSelf);
		Assert.False(pick.rtBottomPick.gameObject.activeSelf);
	}

	[Fact]
	public void HorizontalArrowsHideAtTheirEnds()
	{
		// Horizontal position 0 is the left end, so only the right arrow shows.
		var pick = Make(false, 0f);
		Assert.False(pick.rtLeftPick.gameObject.activeSelf);
		Assert.True(pick.rtRightPick.gameObject.activeSelf);

		pick.sr.horizontalNormalizedPosition = 1f;
		pick.OnChangeScroll();
		Assert.True(pick.rtLeftPick.gameObject.activeSelf);
		Assert.False(pick.rtRightPick.gameObject.activeSelf);
	}

	[Fact]
	public void MoveMaxGlidesPastTheEndWhilePaused()
	{
		var pick = Make(true, 1f);
		// MoveMax must move with time paused, part way after 0.1 seconds and 0.05 past the bottom
		// after 0.3.
		Time.timeScale = 0f;
		pick.MoveMax();
		Engine.Run(0.1f);
		Assert.InRange(pick.sr.verticalNormalizedPosition, 0.01f, 0.99f);
		Engine.Run(0.2f);
		Assert.Equal(-0.05f, pick.sr.verticalNormalizedPosition);
	}
}
