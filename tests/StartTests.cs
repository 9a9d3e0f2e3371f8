/*
 * Starts the program at the splash and follows splash, movie and menu, checking the first-run
 * defaults saved to prefs. A second start on the same prefs file is expected to raise run_count to
 * 2 while hints stay at 3.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashThenMovieSkippedByATapThenMenuWithTheFirstRunDefaults()
    {
        using (Session s = new Session())
        {
            // Five seconds end the splash, and a tap then skips the movie.
            s.Run("wait 5");
            Assert.Equal("movie", Engine.SceneName);
            s.Run("tap 0 0", "wait 1");
            Assert.Equal("menu", Engine.SceneName);
            Assert.Equal(Menu.PAGE_TYPE.MAIN, s.Get<Menu>("Menu").m_pageType);
            Assert.Equal(3, PlayerPrefs.GetInt("hints_left"));
            Assert.Equal(3, PlayerPrefs.GetInt("battery_charger"));
            Assert.Equal(1, PlayerPrefs.GetInt("spins_left"));
            Assert.Equal(500, PlayerPrefs.GetInt("total_coins_collected"));
            Assert.Equal(1, PlayerPrefs.GetInt("run_count"));
        }
    }

    [Fact]
    public void WithNoBrandingFolderTheSplashGoesOnToTheMovie()
    {
        // Session runs the setup before loading the splash, so the current folder is an empty temp
        // directory and the splash reaches the movie within half a second.
        using (Session s = new Session("splash", setup: _ => Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName)))
        {
            s.Run("wait 0.5");
            Assert.Equal("movie", Engine.SceneName);
        }
    }

    [Fact]
    public void TheMovieEndsAfter26AndAHalfSecondsAndTheNextStartIsCounted()
    {
        string prefs;
        using (Session s = new Session())
        {
            s.Run("wait 4");
            Assert.Equal("movie", Engine.SceneName);
            // After 30 seconds in all the movie is still on, and after 31 the menu is shown.
            s.Run("wait 26");
            Assert.Equal("movie", Engine.SceneName);
            s.Run("wait 1");
            Assert.Equal("menu", Engine.SceneName);
            prefs = s.PrefsFile;
        }
        using (Session s = new Session("splash", prefs))
        {
            s.Run("wait 5", "tap 0 0", "wait 1");
            Assert.Equal(2, PlayerPrefs.GetInt("run_count"));
            Assert.Equal(3, PlayerPrefs.GetInt("hints_left"));
        }
    }
}
