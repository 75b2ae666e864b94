/*
 * Exercises FSMSystem, FSMState, TimeKeeper and FriendInfo directly through their public calls,
 * with no frames involved. A small state subclass counts its entries, so a test can see which
 * state the machine actually entered. A FriendInfo subclass sets the name, presence and room to
 * check the text that ToString produces.
 */
using System.Threading;
using ExitGames.Client.DemoParticle;
using Xunit;

// The finite state machine, TimeKeeper and FriendInfo, through their public calls.
public class PlainClassTests
{
    class State : FSMState
    {
        public int entered;
        public State(StateID id) { stateID = id; }
        /// <summary>
        /// Counts entries, which tells a state that was entered apart from one that was only added.
        /// </summary>
        public override void DoBeforeEntering() { entered++; }
    }

    const StateID Other = (StateID)2;
    const Transition Go = (Transition)1, Back = (Transition)2;

    [Fact]
    public void FsmKeepsTheFirstStateRefusesRepeatsAndFollowsTransitions()
    {
        var fsm = new FSMSystem();
        State seek = new State(StateID.SeekState), other = new State(Other), repeat = new State(Other);
        seek.AddTransition(Go, Other);
        fsm.AddState(seek);
        fsm.AddState(other);
        // repeat has the same id as other, so the machine refuses it, and the transition enters
        // the state added first.
        fsm.AddState(repeat);
        Assert.Same(seek, fsm.CurrentState);
        fsm.PerformTransition(Go);
        Assert.Same(other, fsm.CurrentState);
        Assert.Equal(1, other.entered);
        Assert.Equal(0, repeat.entered);
    }

    [Fact]
    public void FsmRefusesNullAndMissingTransitions()
    {
        var fsm = new FSMSystem();
        State seek = new State(StateID.SeekState);
        seek.AddTransition(Transition.NullTransition, Other);
        seek.AddTransition(Go, StateID.NullStateID);
        seek.AddTransition(Back, Other);
        // The second Back entry is refused, so Back still leads to Other. The null transition and
        // the NullStateID target were refused before it.
        seek.AddTransition(Back, StateID.SeekState);
        Assert.Equal(StateID.NullStateID, seek.GetOutputState(Go));
        Assert.Equal(Other, seek.GetOutputState(Back));
        seek.DeleteTransition(Back);
        Assert.Equal(StateID.NullStateID, seek.GetOutputState(Back));
        fsm.AddState(seek);
        fsm.AddState(new State(Other));
        fsm.PerformTransition(Transition.NullTransition);
        // Neither the null transition nor the deleted Back transition moves the machine off its
        // first state.
        fsm.PerformTransition(Back);
        Assert.Same(seek, fsm.CurrentState);
        fsm.DeleteState(Other);
        seek.AddTransition(Go, Other);
        // Other has been deleted from the machine, so even a valid transition to it leaves the
        // current state unchanged.
        fsm.PerformTransition(Go);
        Assert.Same(seek, fsm.CurrentState);
    }

    [Fact]
    public void TimeKeeperWaitsItsIntervalUnlessForcedOrDisabled()
    {
        var keeper = new TimeKeeper(30);
        Assert.False(keeper.ShouldExecute);
        // 80 ms is well past the 30 ms interval.
        Thread.Sleep(80);
        Assert.True(keeper.ShouldExecute);
        keeper.Reset();
        Assert.False(keeper.ShouldExecute);
        // Setting the flag forces a due result without waiting.
        keeper.ShouldExecute = true;
        Assert.True(keeper.ShouldExecute);
        // Disabling the keeper overrides the forced flag.
        keeper.IsEnabled = false;
        Assert.False(keeper.ShouldExecute);
    }

    class Friend : FriendInfo
    {
        public Friend(bool online, string room) { Name = "ann"; IsOnline = online; Room = room; }
    }

    [Theory]
    [InlineData(false, "r1", "ann\t is: offline")]
    [InlineData(true, "r1", "ann\t is: playing")]
    [InlineData(true, "", "ann\t is: on master")]
    public void FriendInfoTellsWhereTheFriendIs(bool online, string room, string text)
    {
        // Offline wins regardless of the room, and an online friend with an empty room reads as on
        // master.
        Assert.Equal(text, new Friend(online, room).ToString());
    }
}
