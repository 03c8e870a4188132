/*
 * Checks StateManager's cursor over a list of named states. nextState moves forward and stops on
 * the last. backState, or a SetState of an unknown name, marks a point that the following
 * nextState returns to. Removing the state under the cursor at the end steps it back.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StateManagerTests
{
	static StateManager Make(params string[] arr)
	{
		Engine.Reset();
		var mgr = new GameObject("States").AddComponent<StateManager>();
		mgr.Init(new List<string>(arr));
		return mgr;
	}

	[Fact]
	public void NextAfterBackReturnsToTheSavedPoint()
	{
		var mgr = Make("a", "b", "c");
		Assert.Equal("a", mgr.backState);
		Assert.Equal("a", mgr.nextState);
		Assert.Equal("b", mgr.nextState);
	}

	[Fact]
	public void NextClampsAtTheLastState()
	{
		var mgr = Make("a", "b");
		Assert.Equal("b", mgr.nextState);
		Assert.Equal("b", mgr.nextState);
		Assert.True(mgr.IsLast(mgr.nowState));
	}

	[Fact]
	public void RemovingTheLastStateUnderTheCursorStepsItBack()
	{
		var mgr = Make("a", "b");
		Assert.Equal("b", mgr.nextState);
		mgr.RemoveState("b");
		Assert.Equal("a", mgr.nowState);
	}

	[Fact]
	public void SetStateOfAMissingObjectGoesToTheFirstAndRemembersThePoint()
	{
		var mgr = Make("a", "b", "c");
		Assert.Equal("b", mgr.nextState);
		mgr.SetState("x");
		Assert.Equal("a", mgr.nowState);
		Assert.Equal("b", mgr.nextState);
	}
}
