/*
 * Covers the start scene Base0 logging in against the server that Play starts, and the buttons of
 * the home scene. A first start gets a positive ID and Playlevel 0 and lands on Game02_Home, while
 * a failed connection keeps Base0 and shows RetSet until a retry. Other tests switch the language,
 * open a level and watch the logo turn.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoginTests : Play
{
    [Fact]
    public void FirstStartRegistersAndUpdatesThenALaterStartOnlyUpdates()
    {
        Run("load Base0", "wait 2");
        int id = PlayerPrefs.GetInt("ID");
        Assert.True(id > 0);
        Assert.Equal(0, PlayerPrefs.GetInt("Playlevel", -1));
        // The new ID, followed by a comma, appears in the Getlist of the ADS object.
        Assert.Contains(id + ",", Get<dontDel>("ADS").Getlist);
        Assert.Equal("Game02_Home", Scene);

        // A later start keeps the stored ID and the raised Playlevel.
        PlayerPrefs.SetInt("Playlevel", 5);
        Run("load Base0", "wait 2");
        Assert.Equal(id, PlayerPrefs.GetInt("ID"));
        Assert.Equal(5, PlayerPrefs.GetInt("Playlevel"));
        Assert.Equal("Game02_Home", Scene);
    }

    [Fact]
    public void UnreachableServerShowsRetSetAndItsButtonLogsInOnceTheServerIsUp()
    {
        // FreePort releases the port it found, so nothing listens there until Serve starts a
        // server on it.
        int port = FreePort();
        Host.Server = "http://127.0.0.1:" + port;
        Run("load Base0", "wait 2");
        Assert.True(Host.Find("RetSet").activeSelf);
        Assert.Equal("Base0", Scene);

        Serve(port);
        Run("press Login repaly", "wait 2");
        Assert.True(PlayerPrefs.GetInt("ID") > 0);
        Assert.Equal("Game02_Home", Scene);
    }

    [Fact]
    public void LanguageButtonsReloadBase0AndTheHomeShowsThatLanguage()
    {
        // Each language button saves the choice and reloads Base0, which needs two waited seconds
        // before the home shows.
        Run("load Base0", "wait 2", "press Home langauge false");
        Assert.Equal(2, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Base0", Scene);
        Run("wait 2");
        Assert.Equal("Color Hanoi Tower", Get<Text>("name01").text);
        Assert.Equal("About Me", Get<Text>("aboutname").text);
        Assert.Equal("BB", Get<Text>("aboutUS").font.name);

        Run("press Home langauge true", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("Language"));
        Assert.Equal("颜色汉诺塔", Get<Text>("name01").text);
        Assert.Equal("重新挑战", Get<Text>("ret01").text);
        Assert.Equal("AA", Get<Text>("aboutUS").font.name);
    }

    [Fact]
    public void LevelButtonOpensThatScene()
    {
        Run("load Game02_Home", "press Home Nextlevel 4");
        Assert.Equal("4", Scene);
        Assert.Equal(4, Get<BoxGet>("box3").list.Count(d => d != null));
    }

    [Fact]
    public void LogoTurnsClockwiseATenthOfADegreeAFrame()
    {
        Run("load Game02_Home");
        float z = Host.Find("logo").transform.eulerAngles.z;
        Run("wait 1");
        // The z angle of the logo drops by 6.4 degrees over one waited second.
        Assert.Equal(z - 6.4f, Host.Find("logo").transform.eulerAngles.z, 2);
    }
}
