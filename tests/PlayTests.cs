/*
 * These tests play the game through Session. Start_Game clicks Start and waits 2 s, past the first
 * second in which the pause test finds Stop ignored. Session.Hop steps one tile and double-jumps
 * when the next tile is the wrong colour. Session.Wrong counts a tile as wrong when it is tagged 1
 * and the digit in its name's second character differs from the index of the ball's material in
 * Ground_Cube_Material. For example, a tile named x2 is wrong while the ball uses material 0.
 * Score is parsed back from the HUD text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
    private static string Start_Game(string folder) => Session.Launch(folder, null, "click Start", "wait 2");

    [Fact]
    public void Taps_hop_along_the_road_and_score_on_the_ball_colour()
    {
        string screen = Session.Screen(Start_Game(Session.Played(1)));
        Assert.Contains("state: Main", screen);
        Assert.Contains("panels: Game_HUD\n", screen);
        Assert.Contains("Score=0", screen);
        Assert.Equal(3.5f, Session.Game.MainCamera.orthographicSize);
        float start = Session.Game.Ball.position.z;
        for (int i = 0; i < 8; i++) Session.Hop();
        // Eight hops must carry the ball more than 8 × 0.47 = 3.76 units along z, and each hop
        // must score at least one.
        Assert.True(Session.Game.Ball.position.z > start + 8 * 0.47f);
        Assert.True(Session.Score >= 8);
        Assert.Contains("Score=" + Session.Score, Session.Screen(Session.Lines("wait 0.1")));
    }

    [Fact]
    public void Pause_only_after_the_zoom_and_resume_back_and_focus()
    {
        string folder = Session.Played(1);
        Assert.Contains("state: Main", Session.Screen(Session.Launch(folder, null, "click Start", "wait 1", "click Stop")));
        // This split is of Lines output alone, with no startup text, so the first line's report is
        // at index 0. Index 2 is after click Stop, 3 after Resume, 4 and 5 after the two back
        // presses, 6 after focus and 7 after Back.
        string[] screens = Session.Lines("wait 1", "tap", "click Stop", "click Resume", "back", "back", "focus", "click Back").Split("\n> ");
        Assert.Contains("state: Stop, timeScale 0\n  panels: Pause\n", screens[2]);
        Assert.Contains("state: Main, timeScale 1\n  panels: Game_HUD\n", screens[3]);
        Assert.Contains("state: Stop, timeScale 0", screens[4]);
        Assert.Contains("state: Main, timeScale 1", screens[5]);
        Assert.Contains("state: Stop, timeScale 0", screens[6]);
        Assert.Contains("state: Start, timeScale 1\n  panels: Menu\n", screens[7]);
        // A paused game must freeze the top: its position after another second must equal the one
        // taken when Stop was clicked.
        Session.Launch(folder, null, "click Start", "wait 2", "tap", "click Stop");
        Vector3 top = Session.Game.PegTop_Transform.position;
        Session.Lines("wait 1");
        Assert.Equal(top, Session.Game.PegTop_Transform.position);
    }

    [Fact]
    public void The_top_catching_the_ball_ends_the_game_and_saves_the_best()
    {
        string folder = Session.Played(1);
        Start_Game(folder);
        for (int i = 0; i < 3; i++) Session.Hop();
        int score = Session.Score;
        string output = Session.Lines("wait 8", "click Rank");
        Assert.Contains("state: Start, timeScale 1\n  panels: Menu\n  labels: Best=B " + score + ", Last_Score=" + score + "\n", output);
        Assert.Equal(score, PlayerPrefs.GetInt("Best"));
        Assert.Equal(score, PlayerPrefs.GetInt("Last_Score"));
        Assert.Contains("Ads: interstitial YOUR_AD_UNIT_ID destroyed", output);
        Assert.Contains("PlayGames leaderboard: YOUR_LEADERBOARD_ID = " + score + "\n", output);
    }

    [Fact]
    public void Rating_panel_stars_and_rate()
    {
        string[] screens = Session.Launch(Session.NewFolder(), null, "click Evaluation", "click Sound", "click Rate", "click Rate3", "click Rate", "click Close",
            "click Evaluation", "click Rate5", "click Rate").Split("\n> ");
        Assert.Contains("panels: Black, Menu, Rating\n", screens[1]);
        Assert.Contains("Rate1=Star_None, Rate2=Star_None, Rate3=Star_None, Rate4=Star_None, Rate5=Star_None, Rate=Rate_None", screens[1]);
        Assert.Contains("Sound=Sound-on", screens[2]);
        Assert.Contains("panels: Black, Menu, Rating\n", screens[3]);
        Assert.Contains("Rate1=Star, Rate2=Star, Rate3=Star, Rate4=Star_None, Rate5=Star_None, Rate=Rate", screens[4]);
        Assert.Contains("panels: Black, Menu, Thanks\n", screens[5]);
        Assert.Contains("panels: Menu\n", screens[6]);
        Assert.Contains("OpenURL: market://details?id=", screens[9]);
        Assert.Contains("panels: Menu\n", screens[9]);
        Assert.Equal(2, PlayerPrefs.GetInt("Evaluation_Number"));
    }

    [Fact]
    public void A_wrong_colour_stuns_and_taps_are_ignored_while_stunned()
    {
        Start_Game(Session.Played(1));
        while (!Session.Wrong(Session.Next)) Session.Hop();
        int score = Session.Score;
        Session.Lines("tap", "wait 0.35");
        Assert.True(Session.Game.Stun_Object.activeSelf);
        Assert.Equal(score, Session.Score);
        Vector3 ball = Session.Game.Ball.position;
        // While the ball is stunned, a tap followed by half a second must leave it where it was.
        Session.Lines("tap", "wait 0.5");
        Assert.Equal(ball, Session.Game.Ball.position);
    }

    [Fact]
    public void The_bonus_item_scores_two_more()
    {
        Start_Game(Session.Played(1));
        while (Session.Next.name[0] != '2' || Session.Wrong(Session.Next)) Session.Hop();
        int score = Session.Score;
        Session.Lines("tap", "wait 0.35");
        Assert.Equal(score + 3, Session.Score);
        Assert.Contains("Score_Up=+ 3", Session.Screen(Session.Lines("wait 0.01")));
    }

    [Fact]
    public void The_speed_down_item_flies_to_the_top_and_slows_it()
    {
        Start_Game(Session.Played(1));
        while (Session.Next.name[0] != '1') Session.Hop();
        Session.Lines("tap");
        bool flew = false;
        // Polls in 0.01 s steps, at most 180 of them (1.8 s), until the slowing effect shows, and
        // records whether a flying item was seen on the way.
        for (int i = 0; i < 180 && !Session.Game.Speed_Down_Effect_Object.activeSelf; i++)
        {
            Session.Lines("wait 0.01");
            flew |= Session.Game.Speed_Down_Object.Any(o => o.activeSelf);
        }
        Assert.True(flew);
        Assert.DoesNotContain(Session.Game.Speed_Down_Object, o => o.activeSelf);
        Vector3 top = Session.Game.PegTop_Transform.position;
        Session.Lines("wait 0.25");
        // Once slowed, the top moves less than 0.25 units in 0.25 s.
        Assert.True(Vector3.Distance(top, Session.Game.PegTop_Transform.position) < 0.25f);
    }

    [Fact]
    public void A_long_run_recycles_the_tiles()
    {
        Start_Game(Session.Played(1));
        string output = string.Concat(Enumerable.Range(0, 30).Select(i => Session.Hop()));
        // Thirty hops must take My_Road past 21 with no exception printed.
        Assert.True(Session.Game.My_Road > 21);
        Assert.DoesNotContain("Exception", output);
        Assert.Contains("state: Main", Session.Screen(output));
    }

    [Fact]
    public void A_tile_pool_of_fewer_than_forty_lends_and_takes_back_what_it_holds()
    {
        var pool = new MemoryPool();
        pool.Create(new GameObject("Tile"), 2);
        GameObject first = pool.NewItem(null, null, 0, null, null, false);
        Assert.NotNull(pool.NewItem(null, null, 0, null, null, false));
        // After two items are created, the third request gets null; returning one leaves exactly
        // one in the pool's enumeration.
        Assert.Null(pool.NewItem(null, null, 0, null, null, false));
        pool.RemoveItem(first);
        Assert.Single(pool.Cast<GameObject>());
    }

    [Fact]
    public void Rating_prompt_after_a_new_best_from_the_fifth_play_twice_at_most()
    {
        string folder = Session.Played(3);
        for (int play = 4, best = 0; play <= 7; play++)
        {
            Start_Game(folder);
            while (Session.Score <= best) Session.Hop();
            best = Session.Score;
            Session.Lines("wait 8");
            // Plays 4 to 7 each set a new best. The prompt must appear only on plays 5 and 6: not
            // on 4, which is before the fifth play, and not on 7, after two prompts, which matches
            // Evaluation_Number 2.
            Assert.Equal(play == 5 || play == 6, Session.Game.Evaluation_Object.activeSelf);
        }
        Assert.Equal(2, PlayerPrefs.GetInt("Evaluation_Number"));
    }
}
