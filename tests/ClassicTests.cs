/*
 * Drives the classic peg scenes through Play's command runner and checks the results in scene
 * objects and saved prefs. Discs reads a peg's BoxGet list and skips null slots, so index 0 is the
 * bottom disc. Main and Shown read the Gamemanager and UI texts by object name. The tests cover
 * the first layout, click moves, the pause panel in two languages, and a level saved behind an ad
 * that resumes only once.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ClassicTests : Play
{
    static string[] Discs(string peg) => Get<BoxGet>(peg).list.Where(d => d != null).Select(d => d.name).ToArray();

    static Gamemanager Main => Get<Gamemanager>("Main");

    static string Shown(string text) => Get<Text>(text).text;

    [Fact]
    public void FirstVisitLaysTheDiscsOnBox3LargestAtTheBottom()
    {
        Run("load 3");
        Assert.Equal(new[] { "3", "2", "1" }, Discs("box3"));
        // A fresh visit leaves 3Lock at 2, and the ad tests below compare against this value.
        Assert.Equal(2, PlayerPrefs.GetInt("3Lock"));
    }

    [Fact]
    public void ClickSelectsThenMovesNeverOntoASmallerDiscAndTheSamePegPutsItBack()
    {
        Run("load 3", "click box3");
        // The first click on a peg picks its top disc, disc 1, and gives it the highlight
        // material.
        Assert.Equal("1", Gamemanager.istouchTag.name);
        Assert.Equal("highlight", Get<Renderer>("1").material.name);
        Run("click box1");
        Assert.Equal(new[] { "1" }, Discs("box1"));
        Assert.Equal(1, Main.touchTag);

        // Disc 2 is picked from box3, but box1 holds the smaller disc 1, so the move is refused:
        // box1 and the move count stay the same and disc 2 stays picked.
        Run("click box3", "click box1");
        Assert.Equal(new[] { "1" }, Discs("box1"));
        Assert.Equal(1, Main.touchTag);
        // Clicking the picked disc's own peg drops the pick without counting a move.
        Run("click box3");
        Assert.Null(Gamemanager.istouchTag);
        Assert.Equal(new[] { "3", "2" }, Discs("box3"));

        int seconds = Main.Timetag;
        Run("wait 2");
        Assert.Equal(seconds + 2, Main.Timetag);
    }

    [Fact]
    public void PausePanelShowsStarsAndBestRecordsInEitherLanguageAndStopsTheClock()
    {
        // With no saved records both best fields read 00, and StopTime halts the clock until
        // continue01 restarts it.
        Run("load 3", "press Pause StopTime");
        Assert.Equal("00", Shown("ShowT"));
        Assert.Equal("00", Shown("ShowM"));
        Assert.False(Main.istimeloop);
        Run("press Pause continue01");
        Assert.True(Main.istimeloop);

        // A besttime3 of 125 seconds is expected as 2分5秒 (125 = 2 × 60 + 5), and a bestTag3 of 7
        // as 7次.
        PlayerPrefs.SetString("level", "0030000000");
        PlayerPrefs.SetInt("besttime3", 125);
        PlayerPrefs.SetInt("bestTag3", 7);
        Run("press Pause StopTime");
        Assert.True(Host.Find("xing03").activeSelf);
        Assert.Equal("2分5秒", Shown("ShowT"));
        Assert.Equal("7次", Shown("ShowM"));

        PlayerPrefs.SetInt("Language", 2);
        Run("press Pause StopTime");
        Assert.Equal("2M5S", Shown("ShowT"));
        Assert.Equal("7", Shown("ShowM"));
        Assert.Equal("BestMove:", Shown("EM"));
        Assert.False(Host.Find("CT").activeSelf);
    }

    [Fact]
    public void SavedLevelResumesOnceAfterAFinishedAd()
    {
        // Logging in through Base0 leads to the home, then level 3 gets two moves: disc 1 to box1
        // and disc 2 to box2.
        Run("load Base0", "wait 2", "press Home Nextlevel 3", "click box3", "click box1", "click box3", "click box2");
        Run("press Pause Show", "press Pause ShowADS");
        Assert.Equal("0#1#2", PlayerPrefs.GetString("3List"));
        Assert.Equal(3, PlayerPrefs.GetInt("3Lock"));
        int seconds = PlayerPrefs.GetInt("3Timetag");

        Run("load Game02_Home", "press Home Nextlevel 3");
        Assert.Equal(new[] { "1" }, Discs("box1"));
        Assert.Equal(new[] { "2" }, Discs("box2"));
        Assert.Equal(new[] { "3" }, Discs("box3"));
        Assert.Equal(2, Main.touchTag);
        // The restored clock may run at most one second past the saved value.
        Assert.InRange(Main.Timetag, seconds, seconds + 1);
        // Resuming sets 3Lock back to 2, so the plain load that follows ignores the saved list.
        Assert.Equal(2, PlayerPrefs.GetInt("3Lock"));

        Run("load 3");
        Assert.Equal(new[] { "3", "2", "1" }, Discs("box3"));
    }

    [Fact]
    public void AnUnfinishedAdMarksNothingAndAnEmptySavedListLaysAFreshStack()
    {
        Run("load Base0", "wait 2", "press Home Nextlevel 3", "click box3", "click box1", "press Pause Show");
        // Advertisement.result is static and the tests run one at a time, so the finally block
        // restores Finished for later tests even if the press throws.
        Advertisement.result = ShowResult.Skipped;
        try
        {
            Run("press Pause ShowADS");
        }
        finally
        {
            Advertisement.result = ShowResult.Finished;
        }
        Assert.Equal(2, PlayerPrefs.GetInt("3Lock"));
        Run("load 3");
        Assert.Equal(new[] { "3", "2", "1" }, Discs("box3"));
        Assert.Equal(0, Main.touchTag);

        // A forced saved flag with an empty list still lays the full stack, though the move count
        // then reads 1.
        PlayerPrefs.SetInt("3Lock", 3);
        PlayerPrefs.SetString("3List", "");
        Run("load 3");
        Assert.Equal(new[] { "3", "2", "1" }, Discs("box3"));
        Assert.Equal(1, Main.touchTag);
    }
}
