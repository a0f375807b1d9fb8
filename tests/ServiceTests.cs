/*
 * These tests check the sign-in, leaderboard, achievement, purchase and interstitial paths by
 * scripting menu clicks in fresh prefs folders and searching the printed service lines. Setup
 * actions run before the game starts and switch Host into offline or failing-sign-in mode, or
 * record an owned purchase. Played seeds the best score and the game-over count.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void Leaderboard_and_achievements_after_sign_in_or_a_network_dialog()
    {
        string output = Session.Launch(Session.Played(1, 120), null, "click Rank", "click Achievement");
        Assert.Contains("PlayGames leaderboard: YOUR_LEADERBOARD_ID = 120\n", output);
        Assert.Contains("PlayGames achievements: YOUR_ACHIEVEMENT_10_ID, YOUR_ACHIEVEMENT_50_ID, YOUR_ACHIEVEMENT_100_ID\n", output);

        string signedOut = Session.Launch(Session.Played(1, 120), () => Host.SignInFails = true, "click Rank", "click Achievement");
        // Expects three sign-in failures for one start and two clicks, and neither list posted.
        Assert.Equal(3, signedOut.Split("PlayGames: sign-in failed").Length - 1);
        Assert.DoesNotContain("PlayGames leaderboard", signedOut);
        Assert.DoesNotContain("PlayGames achievements", signedOut);

        // Offline, the network dialog opens at index 1, a tap closes it, and it opens again at
        // index 3, with no sign-in attempt at all.
        string[] offline = Session.Launch(Session.NewFolder(), () => Host.Offline = true, "click Rank", "tap", "click Achievement").Split("\n> ");
        Assert.Contains("panels: Black, Menu, Network\n", offline[1]);
        Assert.Contains("panels: Black, Menu, Network\n", offline[3]);
        Assert.DoesNotContain("PlayGames", string.Concat(offline));
    }

    [Fact]
    public void No_ads_purchase_stays_unpaid_and_an_owned_one_shows_overlap()
    {
        string folder = Session.NewFolder();
        string[] screens = Session.Launch(folder, null, "click NoADS", "click Restore").Split("\n> ");
        Assert.Contains("_noads not paid", screens[1]);
        Assert.Equal(0, PlayerPrefs.GetInt("NoADS"));
        Assert.Contains("Network=complete", screens[2]);

        // The same folder is relaunched with NoADS already owned: the click saves NoADS as 1 and
        // reports overlap, with no not-paid message.
        string owned = Session.Launch(folder, () => UnityPurchasing.RecordPurchase("NoADS"), "click NoADS");
        Assert.Equal(1, PlayerPrefs.GetInt("NoADS"));
        Assert.Contains("panels: Black, Menu, Network\n", owned);
        Assert.Contains("Network=overlap", owned);
        Assert.DoesNotContain("not paid", owned);

        string offline = Session.Launch(folder, () => Host.Offline = true, "click NoADS");
        Assert.Contains("Network=Error", Session.Screen(offline));
        Assert.Contains("panels: Black, Menu, Network\n", Session.Screen(offline));
    }

    [Fact]
    public void The_third_game_over_shows_the_interstitial_unless_no_ads_is_bought()
    {
        // Over_Number starts at 2, so this game over is the third: the ad shows and the counter
        // goes back to 0. With NoADS owned, the ad does not show and the counter stays at 2.
        string folder = Session.Played(1, 0, 2);
        Session.Launch(folder, null, "click Start", "wait 2", "tap");
        Assert.Contains("Ads: interstitial YOUR_AD_UNIT_ID shows", Session.Lines("wait 8"));
        Assert.Equal(0, PlayerPrefs.GetInt("Over_Number"));

        folder = Session.Played(1, 0, 2);
        Session.Launch(folder, () => UnityPurchasing.RecordPurchase("NoADS"), "click Start", "wait 2", "tap");
        Assert.DoesNotContain("shows", Session.Lines("wait 8"));
        Assert.Equal(2, PlayerPrefs.GetInt("Over_Number"));
    }
}
