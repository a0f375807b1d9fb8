/*
 * These xUnit tests drive the menu through Session, which starts the game in a fresh prefs folder
 * and feeds it script lines such as clicks, key presses and waits. Each test checks the printed
 * output, the final screen report cut out by Session.Screen, and the values left in PlayerPrefs
 * and AudioListener. When Launch output is split on the prompt separator, index 0 holds the
 * startup text and index n holds the report after the nth script line.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void Game_scene_start_shows_the_menu_and_starts_the_services()
    {
        string folder = Session.NewFolder();
        string output = Session.Launch(folder, null, "wait 0.1");
        Assert.Contains("PlayGames: sign-in succeeded", output);
        Assert.Contains("Ads: interstitial YOUR_AD_UNIT_ID requested", output);
        Assert.Contains("Analytics: AppLaunch/AppLaunch//1", output);
        string screen = Session.Screen(output);
        Assert.Contains("panels: Menu\n", screen);
        Assert.Contains("labels: Best=B 0, Last_Score=0", screen);
        Assert.Contains("Sound=Sound-on", screen);
        Assert.Equal(1, PlayerPrefs.GetInt("First_Game"));
    }

    [Fact]
    public void Sound_button_toggles_and_is_kept_over_a_restart()
    {
        string folder = Session.NewFolder();
        // The mute setting is checked across three launches on one folder, so it must come back
        // from the saved Audio pref, which is 1 after muting and 0 after unmuting.
        Assert.Contains("Sound=Mute", Session.Screen(Session.Launch(folder, null, "click Sound")));
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(1, PlayerPrefs.GetInt("Audio"));
        Assert.Contains("Sound=Mute", Session.Screen(Session.Launch(folder, null, "wait 0.1")));
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("Sound=Sound-on", Session.Screen(Session.Launch(folder, null, "click Sound")));
        Assert.Equal(2, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
    }

    [Fact]
    public void Help_shows_two_pages_and_the_first_start_shows_the_tutorial()
    {
        string folder = Session.NewFolder();
        // In the split below, 1 is Help, 2 and 3 page through it and close it, and 4 is the first
        // Start. At 5 the wait shows the first-start tutorial, 6 and 7 page through that tutorial,
        // and 8 is in play.
        string output = Session.Launch(folder, null, "click Help", "click Start", "click Start", "click Start", "wait 1", "click Start", "click Start", "wait 0.1");
        string[] screens = output.Split("\n> ");
        Assert.Contains("panels: Tutorial, Page1\n", screens[1]);
        Assert.Contains("panels: Tutorial, Page2\n", screens[2]);
        Assert.Contains("panels: Menu\n", screens[3]);
        Assert.Contains("panels: Tutorial, Page1\n", screens[5]);
        Assert.Contains("state: Main", screens[8]);
        Assert.Equal(2, PlayerPrefs.GetInt("Play_Number"));
    }

    [Fact]
    public void Back_key_opens_the_quit_dialog_and_yes_schedules_the_reminder_and_quits()
    {
        string folder = Session.NewFolder();
        string output = Session.Launch(folder, null, "back", "click No", "back", "back", "blur", "back", "click Yes", "wait 1", "click Sound");
        string[] screens = output.Split("\n> ");
        Assert.Contains("panels: Black, Menu, Exit\n", screens[1]);
        Assert.Contains("Exit=quit", screens[1]);
        Assert.Contains("panels: Menu\n", screens[2]);
        Assert.Contains("panels: Menu\n", screens[4]);
        // 28800 s is 8 × 3600, an eight-hour reminder, and it is scheduled both on blur and on
        // Yes.
        Assert.Contains("Notification #1 in 28800 s", screens[5]);
        Assert.Contains("Notification #1 in 28800 s", screens[7]);
        Assert.Contains("Application.Quit", screens[8]);
        // Nine pieces means only eight separators were printed, so after the quit in piece 8 the
        // final click left no report.
        Assert.Equal(9, screens.Length);
    }

    [Fact]
    public void Facebook_aid_and_the_network_dialog()
    {
        string folder = Session.NewFolder();
        string output = Session.Launch(folder, () => Host.Offline = true, "click Facebook", "click Aid", "back", "click Rank", "tap");
        string[] screens = output.Split("\n> ");
        Assert.Contains("OpenURL: https://www.facebook.com/example.page", screens[1]);
        Assert.Equal(1, PlayerPrefs.GetInt("Facebook"));
        Assert.Contains("state: Aid", screens[2]);
        Assert.Contains("panels: Aid_Panel\n", screens[2]);
        Assert.Contains("panels: Menu\n", screens[3]);
        Assert.Contains("panels: Black, Menu, Network\n", screens[4]);
        Assert.Contains("panels: Menu\n", screens[5]);
        Assert.Contains("Network=Error", output);
    }
}
