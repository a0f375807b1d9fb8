/*
 * These tests cover the promo fetched at start. Online sets Host.UrlRewrite so that requests under
 * the gateway prefix are read as files from a folder, either stubs/gateway or one built by
 * Gateway_Naming. Launches on one folder share PlayerPrefs and the saved image, so a first launch
 * stores the promo and a later one shows it.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SplashTests
{
    /// <summary>
    /// Four levels up from the test binaries' folder, then into stubs/gateway.
    /// </summary>
    private static readonly string Gateway = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../stubs/gateway/"));

    private static Action Online(string gateway) => () => Host.UrlRewrite = "https://gateway.example/=file://" + gateway;

    // A gateway of the test's own: its getAd names the file given, and it holds no image.
    private static string Gateway_Naming(string fileName)
    {
        string folder = Session.NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "Gateway/public/advertise"));
        File.WriteAllText(Path.Combine(folder, "Gateway/public/advertise/getAd"), "{\"filename\": \"" + fileName + "\", \"link\": \"https://gateway.example/promo\", \"img\": \"https://gateway.example/" + fileName + "\"}");
        return folder + "/";
    }

    [Fact]
    public void First_launch_saves_the_promo_image_and_shows_no_promo()
    {
        string folder = Session.NewFolder();
        string screen = Session.Screen(Session.Launch(folder, Online(Gateway), "wait 0.1"));
        Assert.Contains("panels: Menu\n", screen);
        Assert.Equal(220, new WWW("file://" + Path.Combine(folder, "promo.png")).texture.width);
        Assert.Equal(1, PlayerPrefs.GetInt("My_ADS"));
        Assert.Equal("https://gateway.example/promo", PlayerPrefs.GetString("My_ADS_Link"));
        Assert.Equal("promo.png", PlayerPrefs.GetString("My_Image_Name"));
    }

    [Fact]
    public void Later_launch_shows_the_promo_frozen_until_the_first_line_clicks_or_closes_it()
    {
        string folder = Session.NewFolder();
        Session.Launch(folder, Online(Gateway), "wait 0.1");
        // The frozen promo takes the first line: clicking it opens its link and returns to the
        // running menu, and only then does the Sound click mute.
        string[] screens = Session.Launch(folder, Online(Gateway), "click My_ADS", "click Sound").Split("\n> ");
        Assert.Contains("OpenURL: https://gateway.example/promo", screens[1]);
        Assert.Contains("timeScale 1\n  panels: Menu\n", screens[1]);
        Assert.Contains("Sound=Mute", screens[2]);
        Assert.Equal(1100, Session.Game.My_ADS_UI.width);
        Assert.Equal(500, Session.Game.My_ADS_UI.height);

        screens = Session.Launch(folder, Online(Gateway), "click Sound", "click Close").Split("\n> ");
        // Here the promo stays open at timeScale 0 and the Sound click leaves sound muted; Close
        // then brings the menu back.
        Assert.Contains("timeScale 0\n  panels: Black, Menu, Promo\n", screens[1]);
        Assert.Contains("Sound=Mute", screens[1]);
        Assert.Contains("timeScale 1\n  panels: Menu\n", screens[2]);
        Assert.Contains("timeScale 1\n  panels: Menu\n", Session.Launch(folder, Online(Gateway), "back"));

        File.Delete(Path.Combine(folder, "promo.png"));
        // With the image deleted and no network, no promo appears and the first click reaches
        // Sound.
        string missing = Session.Launch(folder, () => Host.Offline = true, "click Sound");
        Assert.Contains("timeScale 1\n  panels: Menu\n", missing);
        Assert.Contains("Sound=Sound-on", Session.Screen(missing));
    }

    [Fact]
    public void Offline_a_gateway_error_or_a_name_outside_persistent_data_load_the_menu_without_a_promo()
    {
        // The three cases are offline, an empty gateway folder, and a name that climbs out of the
        // data folder. Each must leave no image name and a single file in the folder.
        foreach (Action setup in new[] { () => Host.Offline = true, Online(Session.NewFolder() + "/"), Online(Gateway_Naming("../outside.png")) })
        {
            string folder = Session.NewFolder();
            Assert.Contains("panels: Menu\n", Session.Screen(Session.Launch(folder, setup, "wait 0.1")));
            Assert.Equal(string.Empty, PlayerPrefs.GetString("My_Image_Name"));
            Assert.Single(Directory.GetFiles(folder));
        }
    }

    [Fact]
    public void An_image_already_in_persistent_data_is_not_fetched_again()
    {
        string folder = Session.NewFolder();
        File.Copy(Path.Combine(Gateway, "promo.png"), Path.Combine(folder, "kept.png"));
        // This gateway holds no image, yet the prefs are set and the next launch shows the promo,
        // so the copy already on disk is used.
        Session.Launch(folder, Online(Gateway_Naming("kept.png")), "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("My_ADS"));
        Assert.Equal("kept.png", PlayerPrefs.GetString("My_Image_Name"));
        Assert.Contains("Black, Menu, Promo", Session.Launch(folder, Online(Gateway_Naming("kept.png")), "wait 0.1"));
    }
}
