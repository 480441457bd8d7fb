/*
 * Plays the game through Program's commands and checks the controller's state and what it writes
 * to the console. Console output goes to a StringWriter that Count searches. The constructor
 * clears PlayerPrefs, the remote values and GamesSinceAd, because these are statics that would
 * otherwise carry over between tests. Each test calls Program.Begin, which reloads the scene with
 * the given remote settings.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    private readonly StringWriter Output = new();

    public GameTests()
    {
        Console.SetOut(Output);
        PlayerPrefs.DeleteAll();
        RemoteSettings.Values.Clear();
        Everythingcontrol.GamesSinceAd = 1;
    }

    private static Everythingcontrol Control => Program.Control;

    private static float CameraY => Camera.main.transform.position.y;

    /// <summary>
    /// Counts non-overlapping occurrences: "a b a" split on "a" gives three pieces, so the count is
    /// 2.
    /// </summary>
    private int Count(string text) => Output.ToString().Split(text).Length - 1;

    /// <summary>
    /// Every 0.1 s of game time it taps all four columns, so each tile that can be tapped is tapped
    /// before it passes.
    /// </summary>
    private static void Play(double seconds)
    {
        for (var time = 0.0; time < seconds; time += 0.1)
        {
            Program.Run("wait 0.1");
            for (var column = 0; column < 4; column++)
                Program.Run("tap " + column);
        }
    }

    /// <summary>
    /// Gives the scroll speed in units per second from one frame of 1/60 s: a camera move of 0.25
    /// gives 15.
    /// </summary>
    private static float Speed()
    {
        var y = CameraY;
        Engine.Frame(1f / 60);
        return (CameraY - y) * 60;
    }

    [Fact]
    public void NewGameLaysFiveTilesAndOnlyTheStartTileTakesATouch()
    {
        Everythingcontrol.ScoreInt = 7;
        Program.Begin();
        var tiles = Program.Tiles(100);
        // Six active tiles are expected within 100 units, and no two neighbours in the bottom-up
        // order may share a column.
        Assert.Equal(6, tiles.Length);
        Assert.All(tiles.Skip(1).Zip(tiles), pair => Assert.NotEqual(Program.Column(pair.First), Program.Column(pair.Second)));
        for (var column = 1; column < 4; column++)
            Program.Run("tap " + column);
        // Taps on the other columns score nothing, and the score set to 7 beforehand reads 0 in
        // the new game.
        Assert.Equal("0", Control.Scoretext.text);
        Program.Run("tap 0");
        Assert.Equal("1", Control.Scoretext.text);
    }

    [Fact]
    public void StartingScrollsFasterScoresEachTileOnceAndCapsTheSpeed()
    {
        Program.Begin("SpeedIni=14.5", "SpeedInc=0.4");
        var startTile = Program.Tiles(100)[0];
        Program.Run("tap 0");
        Assert.False(Control.StartinisTextasAntButton.activeSelf);
        var music = Control.PGRmusicaplayeris.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal(Control.StartMusicAfter, music.time);
        // With SpeedIni 14.5 and SpeedInc 0.4, the speed after the start tap is expected to be
        // 14.5 + 0.4 = 14.9; after three seconds of play it is held at 15.
        Assert.Equal(14.9f, Speed(), 2);
        // Tapping the start tile a second time must not add to the score.
        startTile.disablebutton();
        Assert.Equal(1, Everythingcontrol.ScoreInt);
        Play(3);
        Assert.True(Everythingcontrol.ScoreInt > 10);
        Assert.InRange(Program.Tiles(100).Last().transform.position.y - CameraY, 8.5f, 11f);
        Assert.Equal(15f, Speed(), 2);
    }

    [Fact]
    public void AMissedTileEndsTheGameAndOnlyAHigherScoreIsKeptAsBest()
    {
        Program.Begin();
        Program.Run("tap 0");
        Program.Run("wait 1");
        // One second after the start tap, the missed tile has played its Pressed animation,
        // touches are blocked and the music has stopped, but the death panel is not shown yet. One
        // second later the camera has stopped and the panel shows.
        Assert.Equal(1, Count("Tile animates Pressed"));
        Assert.False(Control.MainUI.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.False(Control.CanvasInGame.activeSelf);
        Assert.False(Control.PGRmusicaplayeris.GetComponent<AudioSource>().isPlaying);
        Assert.False(Control.AfterDeathCanvas.activeSelf);
        var y = CameraY;
        Program.Run("wait 1");
        Assert.Equal(y, CameraY);
        Assert.Equal(1, Count("Sound SoundWhenDeath"));
        Assert.True(Control.AfterDeathCanvas.activeSelf);
        Assert.Equal("1", Control.DeathScoreText.text);
        Assert.Equal("1", Control.BestScore.text);
        // A best score of 5 stored before the restart must outlast the lower score of the next
        // game.
        PlayerPrefs.SetInt("best", 5);
        Program.Run("restart");
        Program.Run("tap 0");
        Program.Run("wait 2");
        Assert.Equal("5", Control.BestScore.text);
    }

    [Fact]
    public void ATileTenUnitsBelowTheCameraIsDestroyed()
    {
        Program.Begin();
        var startTile = Program.Tiles(100)[0].gameObject;
        Program.Run("tap 0");
        Play(1.5);
        Assert.DoesNotContain(startTile, Engine.Objects);
        Assert.DoesNotContain(Control.StartinisTextasAntButton, Engine.Objects);
        // The lowest remaining tile must lie no more than 10 units below the camera.
        Assert.InRange(Program.Tiles(100)[0].transform.position.y, CameraY - 10, CameraY);
    }

    [Fact]
    public void PlayingAgainLaysTheSceneAfreshAndShowsAnAdOnTheAdIntThGame()
    {
        Program.Begin();
        for (var game = 1; game <= 5; game++)
        {
            if (game == 4)
                RemoteSettings.Values["AdOn"] = "false";
            Program.Run("tap 0");
            Program.Run("wait 2");
            Program.Run("restart");
            // With GamesSinceAd starting at 1, ads are expected at the restarts after games 1 and
            // 3; from game 4, AdOn set to false stops them. Clearing the output keeps each count
            // to a single game.
            Assert.Equal(game == 1 || game == 3 ? 1 : 0, Count("Ad shown: video"));
            Output.GetStringBuilder().Clear();
        }
        Assert.Equal("0", Control.Scoretext.text);
    }

    [Fact]
    public void RemoteSettingsTakeTheProductKeysAndAreKeptInPlayerPrefs()
    {
        Application.productName = "My Ti.les&! - Free?";
        // Expects the value under the product-name prefix X.MyTiles to win over the plain AdInt,
        // the X.Tiles key to be ignored, an empty UpdSource to fall back to the default source,
        // and AdOn, which is not given, to be stored as 1.
        Program.Begin("AdInt=3", "X.MyTiles.AdInt=5", "X.Tiles.SpeedIni=20", "SpeedIni=9", "UpdSource=");
        Assert.Equal("https://play.google.com", Everythingcontrol.UpdSource);
        Assert.Equal(5, PlayerPrefs.GetInt("AdInt"));
        Assert.Equal(1, PlayerPrefs.GetInt("AdOn"));
        Assert.Equal(9f, PlayerPrefs.GetFloat("SpeedIni"));
    }

    [Fact]
    public void TheUpdateNoticeOpensTheSourceAndClosesWithItsExitButton()
    {
        // With UpdOn, the board is shown without its IsejimoMyg part, and update opens the default
        // source. With UpdOpt, that part is shown with the given source. UpdOn set to false hides
        // the board.
        Program.Begin("UpdOn=true");
        Assert.False(Control.IsejimoMyg.activeSelf);
        Program.Run("update");
        Assert.Equal(1, Count("Opening https://play.google.com"));
        Program.Run("close");
        Assert.False(Control.MessageBoard.activeSelf);
        Program.Begin("UpdOpt=true", "UpdSource=https://example.org/tiles");
        Assert.True(Control.IsejimoMyg.activeSelf);
        Program.Run("update");
        Assert.Equal(1, Count("Opening https://example.org/tiles"));
        Program.Begin("UpdOn=false");
        Assert.False(Control.MessageBoard.activeSelf);
    }
}
