/*
 * Checks the colour puzzle scene, where a click on a peg lifts its top disc and a later click sets
 * that disc on a peg. Manager, Peg and Disc fetch GameManager_02, GetBox01 and Tag_02 by object
 * name. The tests follow NowNumber, Nowlist, parent0 and isMove as a disc leaves one peg and joins
 * another, and they also check the win flag and the turning of the dragged camera rig.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ColourTests : Play
{
    static GameManager_02 Manager => Get<GameManager_02>("Camera");

    static GetBox01 Peg(string name) => Get<GetBox01>(name);

    static Tag_02 Disc(string name) => Get<Tag_02>(name);

    [Fact]
    public void ClickLiftsThePegsTopDiscAndCountsAMoveButAnEmptyPegDoesNothing()
    {
        Run("load Colour", "click Green");
        Assert.Equal(0, Manager.movetag);
        Assert.False(Get<TagMove02>("Camera").isTouchDown);

        // Lifting counts the move at once: movetag and the Moves text reach 1, and blue1 rises to
        // y 9.
        Run("click Red");
        Assert.True(Disc("blue1").isMove);
        Assert.Equal(9, Host.Find("blue1").transform.position.y, 1);
        Assert.Equal(1, Manager.movetag);
        Assert.Equal("1", Get<Text>("Moves").text);
    }

    [Fact]
    public void LiftedDiscMovesToAPegWithRoomNotToAFullOneAndTheSamePegPutsItBack()
    {
        // Blue already holds two discs, so blue1 stays lifted and still belongs to Red.
        Run("load Colour", "click Red", "click Blue");
        Assert.Equal(2, Peg("Blue").NowNumber);
        Assert.Equal("Red", Disc("blue1").parent0.name);
        Assert.True(Disc("blue1").isMove);

        Run("click Green");
        Assert.Equal(1, Peg("Red").NowNumber);
        Assert.Null(Peg("Red").Nowlist[1]);
        Assert.Equal("blue1", Peg("Green").Nowlist[0].name);
        Assert.Equal("Green", Disc("blue1").parent0.name);
        Assert.False(Disc("blue1").isMove);
        // Once it is placed, blue1 is no longer kinematic, so physics moves it.
        Assert.False(Get<Rigidbody>("blue1").isKinematic);

        Run("click Red", "click Red");
        Assert.False(Disc("red1").isMove);
        Assert.Equal(1, Peg("Red").NowNumber);
        Assert.Equal("red1", Peg("Red").Nowlist[0].name);
    }

    [Fact]
    public void EveryDiscOnItsTargetWinsAndLaterClicksAreIgnored()
    {
        Run("load Colour", "click Red", "click Green", "click Blue", "click Red");
        Assert.False(Manager.isWin);
        Run("click Green", "click Blue");
        Assert.True(Manager.isWin);

        // Three lifts came before the win, so movetag stays at 3 and the click after the win lifts
        // nothing.
        Run("click Red");
        Assert.Equal(3, Manager.movetag);
        Assert.False(Disc("red2").isMove);
    }

    [Fact]
    public void DraggingSidewaysTurnsTheRigWhichEasesOutAndCountsAtMost200PixelsAFrame()
    {
        Run("load Colour", "drag 300");
        float turned = Host.Find("CameraRig").transform.eulerAngles.y;
        Run("wait 1");
        // The rig keeps turning for a second after the drag, but it stays under 31 degrees.
        Assert.InRange(Host.Find("CameraRig").transform.eulerAngles.y, turned + 0.1f, 31);

        Run("load Colour", "drag 20000", "wait 3");
        turned = Host.Find("CameraRig").transform.eulerAngles.y;
        // Both oversized drags end at the same angle, so the drag that counts is capped.
        Run("load Colour", "drag 30000", "wait 3");
        Assert.Equal(turned, Host.Find("CameraRig").transform.eulerAngles.y, 2);
    }
}
