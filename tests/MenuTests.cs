/*
 * Drives the menu scenes through scripted input and checks the resulting scene, log and object
 * state. Each test starts a scene with Play and feeds it commands. Host.Command continues the same
 * run without reloading, so later asserts see what earlier commands left behind. The log records
 * sounds as lines marked with ♪, along with scene changes and the quit.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : EngineTest
{
    [Fact]
    public void MainMenuButtonsLoadTheirScenesAndExitQuits()
    {
        Play("main_menu", "click play");
        Assert.Contains("♪ sfx_play", Log.ToString());
        Assert.Equal("intro_movie", Engine.SceneName);
        // Starting play must remove the menu music object.
        Assert.Null(GameObject.Find("MUSIC"));
        Play("main_menu", "click controls");
        Assert.Equal("controls", Engine.SceneName);
        Play("main_menu", "click credits", "none");
        Assert.Equal("credits", Engine.SceneName);
        Play("main_menu", "click exit");
        Assert.True(Engine.QuitRequested);
        Assert.EndsWith("quit", Log.ToString().Trim());
    }

    [Fact]
    public void ControlsBackPlaysTheBackSoundAndReturns()
    {
        Play("main_menu", "click controls", "click back");
        // Stripping carriage returns keeps the \n in the expected text matching under either
        // line-ending convention.
        Assert.EndsWith("♪ sfx_playback\nscene: main_menu", Log.ToString().Trim().Replace("\r", ""));
        Assert.Equal("main_menu", Engine.SceneName);
    }

    [Fact]
    public void CreditsDestroysTheMenuThemeAndBackReturns()
    {
        Play("main_menu", "click credits", "none");
        Assert.Null(GameObject.FindWithTag("MainMenuTheme"));
        Host.Command("click back");
        Assert.Equal("main_menu", Engine.SceneName);
    }

    [Fact]
    public void MenuMusicAndSoundsStayOneAcrossScenes()
    {
        Play("main_menu", "click controls", "click back", "none 2", "hover play", "hover exit", "click exit");
        // Going to controls and back must not create a second copy of the music or of either sound
        // object.
        Assert.Equal(1, Count("MUSIC"));
        Assert.Equal(1, Count("sfx_play"));
        Assert.Equal(1, Count("sfx_playback"));
        var log = Log.ToString();
        Assert.Contains("♪ sfx_hover\n♪ sfx_play\n♪ sfx_play\nquit", log.Replace("\r", ""));
    }

    [Fact]
    public void IntroMoviePausesResumesSkipsAndEnds()
    {
        Play("main_menu", "click play", "none 10", "space");
        var audio = Object.FindObjectOfType<introMovie>().audio;
        Assert.False(audio.isPlaying);
        // While paused for 300 steps, the movie sound gets logged but the scene does not advance.
        Host.Command("none 300");
        Assert.Contains("♪ movie", Log.ToString());
        Assert.Equal("intro_movie", Engine.SceneName);
        Host.Command("space");
        Host.Command("none 10");
        Assert.Equal("intro_movie", Engine.SceneName);
        Assert.True(audio.isPlaying);
        Host.Command("escape");
        Assert.Equal("level_01", Engine.SceneName);
        // The movie ends between steps 240 and 241: after 239 steps the scene stays, and two more
        // load level_01.
        Play("intro_movie", "none 239");
        Assert.Equal("intro_movie", Engine.SceneName);
        Host.Command("none 2");
        Assert.Equal("level_01", Engine.SceneName);
    }

    [Fact]
    public void FadingFadesInOnLoadAndOutOnRequest()
    {
        Play("controls", "none 37");
        // After 37 steps alpha is about 0.5 (precision 1 decimal). 75 steps in all bring it to 0.
        Assert.Equal(0.5f, GUI.color.a, 1);
        Host.Command("none 38");
        Assert.Equal(0f, GUI.color.a, 3);
        // BeginFade is expected to return 0.8, and 75 more steps then raise alpha to 1.
        Assert.Equal(0.8f, Object.FindObjectOfType<fading>().BeginFade(1));
        Host.Command("none 75");
        Assert.Equal(1f, GUI.color.a, 3);
    }
}
