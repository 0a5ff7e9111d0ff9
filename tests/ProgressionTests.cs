/*
 * Drives whole game runs through taps to check the player's progress: the free-spin wheel, won
 * hands and collectables, the world leaderboard, the profile, avatar shopping, store purchases,
 * rewarded videos, the update prompt and the Facebook bonus. Helpers build the shared paths (guest
 * or Facebook sign-in, a won hand, the avatar editor). Other helpers read client state by
 * reflection: the bankroll, the worn outfit, and the server response types seen from a given point
 * on. Tests that span two starts give the second Game the first one's data folder and device id,
 * so it reads what the first saved. Most checks rely on a new guest holding 50000 chips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DalreTro.StandIn;
using Xunit;

[Collection("game")]
public class ProgressionTests
{
    /// <summary>
    /// The value is unboxed as a double, so the cast throws if the field holds another type.
    /// </summary>
    static double Bankroll(Game game) => (double)game.Player("bankRoll");

    // The outfit the player wears (what set_user_data saves), and its dress part: element#render#material.
    static string Outfit(Game game) { var a = game.Player("avatarInfo"); return (string)a.GetType().GetField("info").GetValue(a); }

    /// <summary>
    /// Takes fields 1 to 3 of the '#'-split outfit and joins them again; "a#b#c#d#e" gives "b#c#d".
    /// An outfit with fewer than four fields makes the range throw.
    /// </summary>
    static string Dress(string outfit) => string.Join("#", outfit.Split('#')[1..4]);

    // The response types of the game server's answers that reach the client from now on.
    internal static List<string> Responses(Game game)
    {
        // Binds List.Add on the list as the listener, in the event's own delegate type, which
        // works only while that type takes one string and returns void. The listener is never
        // removed, so the list keeps growing for the rest of the run.
        var seen = new List<string>();
        var ev = game.Get("com.zalrenix.dalretro.server.GCHandler", "gCServerEvent");
        var add = ev.GetType().GetMethod("AddListener");
        add.Invoke(ev, new object[] { Delegate.CreateDelegate(add.GetParameters()[0].ParameterType, seen, typeof(List<string>).GetMethod("Add")) });
        return seen;
    }

    /// <summary>
    /// Opens the wheel, spins it, lets it turn for a second and stops it; "0 Spins" confirms the
    /// one free spin was used.
    /// </summary>
    static void SpinTheWheel(Game game)
    {
        game.Do("tap MainScreen OnClickFreeSpin");
        game.Do("tap LevelUpController OnClickSpin");
        game.Wait(1);
        game.Do("tap LevelUpController FreezWheel");
        Assert.True(game.Shows("0 Spins"), game.Screen);
    }

    // Check or call at a cash table until a hand is won (the first win earns the "Cool Streak" collectable), then leave it.
    static void WinAHand(Game game)
    {
        game.JoinTable();
        // Ends once the banner shows or after 120 seconds of real time. CHECK is tried before
        // CALL, so no chips are paid when a check is possible, and a screen offering neither just
        // waits.
        for (var end = DateTime.Now.AddSeconds(120); !game.Screen.Contains("Collectable Earned") && DateTime.Now < end;)
        {
            string screen = game.Screen;
            if (screen.Contains("CHECK")) game.Do("tap action_4/PokerActionManager OnClickAction");
            else if (screen.Contains("CALL")) game.Do("tap action_1/PokerActionManager OnClickAction");
            game.Wait(0.2f);
        }
        Assert.Contains("Collectable Earned", game.Screen);
        Assert.Contains("Cool Streak", game.Screen);
        game.Do("tap HudManager onHomeButtonClicked");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
    }

    static void EditAvatar(Game game)
    {
        game.SignInAsGuest();
        game.Do("tap MainScreen OnClickEditAvatar");
        Assert.True(game.Shows("[EditAvtarManager]"), game.Screen);
    }

    static void SignInWithFacebook(Game game, string id)
    {
        game.Set("FB", "StandInUserId", id);
        game.Set("FB", "StandInFirstName", "Fb" + id);
        game.Set("FB", "StandInPictureUrl", "http://127.0.0.1:" + Game.port + "/bots/1.png");
        Assert.True(game.Shows("[SignupScreen]"), game.Screen);
        game.Do("tap SignupScreen handleFBLogin");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
    }

    // A public field of a component on a scene object found by name.
    static object SceneField(Game game, string obj, string type, string field)
    {
        // Game keeps its Unity assembly private, so it is read by reflection to reach
        // GameObject.Find in this run's own context.
        var unity = (System.Reflection.Assembly)typeof(Game).GetField("unity", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(game);
        object o = unity.GetType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { obj });
        // Looks the component up by its type name; the field read after it must be public.
        o = o.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(o, new object[] { type });
        return o.GetType().GetField(field).GetValue(o);
    }

    /// <summary>
    /// A new nine-digit id per call, so the server most likely has no player with it yet.
    /// </summary>
    static string NewId() => new Random().Next(100000000, 999999999).ToString();

    [Fact]
    public void FreeSpinClaimsThePrizeAndTheTimerClaimsASpinWhenItEnds()
    {
        using var game = new Game();
        game.SignInAsGuest();
        SpinTheWheel(game);
        // A new guest holds 50000 chips, so any more shows the prize was added; "23 : 59 :" is the
        // countdown right after a claim.
        Assert.True(Bankroll(game) > 50000);
        Assert.Contains("23 : 59 :", game.Screen);
        game.Do("tap LevelUpController OnClickCross");
        // The timer runs from the last claim the client holds: a claim a day old makes it end now. The server
        // keeps its own claim time and refuses the early spin.
        game.SetPlayer("spinClaimTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 24L * 3600 * 1000);
        // Listening starts only now, so the answers to the first spin are not in the list.
        var seen = Responses(game);
        game.Do("tap MainScreen OnClickFreeSpin");
        Assert.True(game.Shows("SPINS AVAILABLE"), game.Screen);
        Assert.True(game.Until(() => seen.Contains("claim_spin_reward_by_time")), game.Screen);
        // Once the server has answered the early claim, the client shows no spin available.
        Assert.Equal(0, (int)game.Player("spinsAvail"));
    }

    [Fact]
    public void WheelReopenedAfterAClaimTimesFromThatClaim()
    {
        using var game = new Game();
        game.SignInAsGuest();
        // A claim three days old, set before the spin, so the countdown must be taken from the
        // spin's claim and not from this value.
        game.SetPlayer("spinClaimTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - 3 * 24L * 3600 * 1000);
        SpinTheWheel(game);
        game.Do("tap LevelUpController OnClickCross");
        Assert.Contains("23 : 59 :", game.Do("tap MainScreen OnClickFreeSpin"));
        Assert.DoesNotContain("SPINS AVAILABLE", game.Screen);
    }

    [Fact]
    public void AchievementsListTheCollectablesAndAWonHandShowsItsBanner()
    {
        using var game = new Game();
        WinAHand(game);
        game.Do("tap MainScreen OnClickAchievement");
        Assert.True(game.Shows("[AchievementDialog]"), game.Screen);
        Assert.Contains("High Card", game.Screen);
        Assert.Contains("Cool Streak", game.Screen);
    }

    [Fact]
    public void WorldLeaderboardShowsRowsWithPicturesAndOpensAgainAfterTheRowsChange()
    {
        using var game = new Game();
        string id = NewId();
        SignInWithFacebook(game, id);
        // The cash game opens the world leaderboard, which lists the new Facebook player by name.
        Assert.Contains("Fb" + id, game.Do("tap MainScreen OnClickCashGame"));
        Assert.Contains("[WorldRank]", game.Screen);
        // The picture cache of the image fetcher, keyed by Facebook id.
        var cache = (IDictionary)SceneField(game, "image_fetcher", "FetchImages", "imgCache");
        Assert.True(game.Until(() => cache.Contains(id)), game.Screen);
        Assert.NotNull(TableTests.Scene(game, "Fb" + id, "RankTab", "dp.overrideSprite"));
        game.Do("tap LeaderboardManager onClickBackBTn");
        // The next ranking leaves this player out: the cached picture goes with the row.
        var rows = (IList)game.Get("com.zalrenix.dalretro.data.ServerData", "Instance").GetType().GetField("leaderBoardList")
            .GetValue(game.Get("com.zalrenix.dalretro.data.ServerData", "Instance"));
        for (int i = rows.Count - 1; i >= 0; i--)
            if ((string)rows[i].GetType().GetField("fbId").GetValue(rows[i]) == id) rows.RemoveAt(i);
        string screen = game.Do("tap MainScreen OnClickCashGame");
        Assert.DoesNotContain("error", screen);
        Assert.Contains("[WorldRank]", screen);
        // Reopening rebuilds the rows without error and drops the removed player's cached picture.
        Assert.False(cache.Contains(id));
    }

    [Fact]
    public void OwnProfileShowsThePlayersStatsAndMilestones()
    {
        string data, device = Guid.NewGuid().ToString("N");
        // The first run wins a hand and saves into its data folder; the second uses the same
        // folder and device and goes straight to the main screen.
        using (var first = new Game(device: device)) { WinAHand(first); data = first.Data; }
        using var game = new Game(data, device);
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
        string screen = game.Do("tap MainScreen OnClickUserProfile");
        Assert.Contains("[UserProfileDialog]", screen);
        Assert.Contains((string)game.Player("playerName"), screen);
        Assert.Contains("LEVEL 1", screen);
        Assert.Contains(Bankroll(game).ToString(), screen);
        // The hands-won count must stand alone on an indented line of the profile screen.
        Assert.True(screen.Contains("\n    " + game.Player("total_hands_won") + "\n"), screen);
    }

    [Fact]
    public void EditAvatarTriesOnBuysWearsUsesAndSwitchesGender()
    {
        using var game = new Game();
        EditAvatar(game);
        string worn = Outfit(game);
        var seen = Responses(game);
        // A tap on an article only tries it on, so the saved outfit stays the same until the
        // article is bought.
        game.Do("tap suitsContainer/1/Press Click");
        Assert.Equal(worn, Outfit(game));
        game.Do("tap suitsContainer/1/buy_btn/Press Click");
        Assert.True(game.Shows("[PurchaseSuccessfulDialog]"), game.Screen);
        // The bankroll drops from 50000 to 48000, so this suit costs 2000.
        Assert.Equal(48000, Bankroll(game));
        Assert.NotEqual(Dress(worn), Dress(Outfit(game)));
        Assert.True(game.Until(() => seen.Contains("set_user_data")), game.Screen);
        seen.Clear();
        // Picking a skin also saves the user data.
        game.Do("tap skinContainer/2/Press Click");
        Assert.True(game.Until(() => seen.Contains("set_user_data")), game.Screen);
        Assert.Contains("    FEMALE\n", game.Screen);
        // Screen lines are indented four spaces, so "    MALE" cannot match inside "FEMALE".
        Assert.Contains("    MALE\n", game.Do("tap EditAvtarManager OnClickFemaleBtn"));
        Assert.Equal(1, (int)game.Player("avatarInfo").GetType().GetField("typeIndex").GetValue(game.Player("avatarInfo")));
    }

    [Fact]
    public void BoughtArticleIsWornAndSavedNotTheLastPreview()
    {
        string data, device = Guid.NewGuid().ToString("N"), worn;
        using (var game = new Game(device: device))
        {
            EditAvatar(game);
            string before = Outfit(game);
            // Suit 2 is only previewed, then accessory 1 is bought: the accessory is worn, but the
            // dress stays the one worn before the preview.
            game.Do("tap suitsContainer/2/Press Click");
            game.Do("tap accessoriesContainer/1/Press Click");
            game.Do("tap accessoriesContainer/1/buy_btn/Press Click");
            Assert.True(game.Shows("[PurchaseSuccessfulDialog]"), game.Screen);
            worn = Outfit(game);
            Assert.NotEqual(before, worn);
            Assert.Equal(Dress(before), Dress(worn));
            // Gives the game a second to save before the run ends.
            game.Wait(1);
            data = game.Data;
        }
        using var again = new Game(data, device);
        Assert.True(again.Shows("[MainScreen]"), again.Screen);
        // The restarted run loads exactly the outfit worn after the purchase.
        Assert.Equal(worn, Outfit(again));
    }

    [Fact]
    public void UnaffordableArticleOpensInsufficientChipsAndIsNotWornByALaterUse()
    {
        using var game = new Game();
        EditAvatar(game);
        string worn = Outfit(game);
        game.Do("tap suitsContainer/2/Press Click");
        // Suit 2 costs more than the 50000 chips, so buying it opens the insufficient-chips dialog
        // and the bankroll stays the same.
        Assert.Contains("[InsufficientChipsDialog]", game.Do("tap suitsContainer/2/buy_btn/Press Click"));
        Assert.Equal(50000, Bankroll(game));
        game.Do("tap InsufficientChipsDialog OnClickClose");
        game.Do("tap skinContainer/1/Press Click");
        // Using a skin later saves the outfit, but without the suit that was previewed and could
        // not be bought.
        Assert.Equal(Dress(worn), Dress(Outfit(game)));
    }

    [Fact]
    public void StoreReturnsWhereItWasOpenedAndUnpaidBillingAddsNoChips()
    {
        using var game = new Game();
        game.SignInAsGuest();
        var seen = Responses(game);
        Assert.Contains("[StoreManager]", game.Do("tap MainScreen OnClickStore"));
        game.Do("tap StoreManager BuyProduct chips_1");
        game.Wait(1);
        Assert.DoesNotContain("verify_purchase", seen);
        Assert.Equal(50000, Bankroll(game));
        string screen = game.Do("tap StoreManager OnClickBack");
        Assert.DoesNotContain("[StoreManager]", screen);
        Assert.Contains("[MainScreen]", screen);
        // From the stakes dialog the game leaves the casino for the main screen first, and back returns there.
        game.Do("tap MainScreen OnClickCashGame");
        game.Do("tap LeaderboardManager handleVisitCasino");
        game.Do("tap VisitCasino onVisitCasinoComplete");
        Assert.True(game.Shows("[StakesDialog]"), game.Screen);
        Assert.Contains("[StoreManager]", game.Do("tap StakesDialog onSelectStore"));
        Assert.Contains("[MainScreen]", game.Do("tap StoreManager OnClickBack"));
        game.Do("tap MainScreen OnClickEditAvatar");
        game.Do("tap suitsContainer/2/Press Click");
        game.Do("tap suitsContainer/2/buy_btn/Press Click");
        // A store opened from the insufficient-chips dialog returns to the avatar editor.
        Assert.Contains("[StoreManager]", game.Do("tap InsufficientChipsDialog OnClickBuy"));
        Assert.Contains("[EditAvtarManager]", game.Do("tap StoreManager OnClickBack"));
    }

    [Fact]
    public void PaidPurchaseIsVerifiedAndAnInvalidOneAddsNoChips()
    {
        using var game = new Game();
        game.SignInAsGuest();
        var seen = Responses(game);
        game.Set("OnePF.OpenIAB", "StandInPaid", true);
        game.Do("tap MainScreen OnClickStore");
        game.Do("tap StoreManager BuyProduct chips_1");
        Assert.True(game.Until(() => seen.Contains("verify_purchase")), game.Screen);
        Assert.Equal(50000, Bankroll(game));
        // The token is cleared once the server has answered, so it is not sent again at the next
        // start.
        Assert.True(string.IsNullOrEmpty((string)game.Get("com.zalrenix.dalretro.util.C", "IABToken")));
    }

    [Fact]
    public void PendingPurchaseTokenIsSentAgainAtTheNextStart()
    {
        string data, device = Guid.NewGuid().ToString("N");
        using (var first = new Game(device: device))
        {
            first.SignInAsGuest();
            // A token still set when the run ends is saved. The second start finds it and sends it
            // for verification again.
            first.Set("com.zalrenix.dalretro.util.C", "IABToken", "pending-token");
            first.Set("com.zalrenix.dalretro.util.C", "SKU_ID", "chips_1");
            data = first.Data;
        }
        using var second = new Game(data, device);
        var seen = Responses(second);
        Assert.True(second.Shows("[MainScreen]"), second.Screen);
        Assert.True(second.Until(() => seen.Contains("verify_purchase")), second.Screen);
        Assert.True(string.IsNullOrEmpty((string)second.Get("com.zalrenix.dalretro.util.C", "IABToken")));
    }

    [Fact]
    public void FinishedVideoAddsTheRewardToTheBankroll()
    {
        using var game = new Game();
        EditAvatar(game);
        game.Do("tap suitsContainer/2/Press Click");
        game.Do("tap suitsContainer/2/buy_btn/Press Click");
        // From insufficient chips, the free-chips choice offers a video.
        Assert.Contains("[WatchVedioDialog]", game.Do("tap InsufficientChipsDialog OnClickGetFree"));
        game.Do("tap WatchVedioDialog OnClickWatchVedio");
        // A watched video adds 500 chips: 50000 + 500 = 50500.
        Assert.True(game.Until(() => Bankroll(game) == 50500), game.Screen);
        Assert.DoesNotContain("[WatchVedioDialog]", game.Screen);
    }

    [Fact]
    public void SkippedVideoGivesNothing()
    {
        using var game = new Game();
        game.SignInAsGuest();
        var seen = Responses(game);
        game.Do("tap MainScreen OnClickCashGame");
        game.Do("tap LeaderboardManager handleVisitCasino");
        game.Do("tap VisitCasino onVisitCasinoComplete");
        Assert.True(game.Shows("[StakesDialog]"), game.Screen);
        var type = game.Get("UnityEngine.Advertisements.Advertisement", "StandInResult").GetType();
        game.Set("UnityEngine.Advertisements.Advertisement", "StandInResult", Enum.Parse(type, "Skipped"));
        game.Do("tap StakesDialog onSelectFreeChips");
        game.Wait(1);
        // A skipped video sends no ad_reward and leaves the bankroll at 50000.
        Assert.DoesNotContain("ad_reward", seen);
        Assert.Equal(50000, Bankroll(game));
    }

    [Fact]
    public void UpdatePromptAfterStartAndInstallNowAsksForTheBonus()
    {
        StandInServers.UpdateLink = "http://127.0.0.1/store/dalretro";
        try
        {
            using var game = new Game();
            game.SignInAsGuest();
            Assert.True(game.Shows("[UpgradePopup]"), game.Screen);
            var seen = Responses(game);
            game.Do("tap UpgradePopup onClickInstallNow");
            // Install now opens the store link the server gave before asking for the bonus.
            Assert.Equal(StandInServers.UpdateLink, game.Get("UnityEngine.Application", "openedURL"));
            Assert.True(game.Until(() => seen.Contains("update_bonus")), game.Screen);
        }
        finally { StandInServers.UpdateLink = null; }
    }

    [Fact]
    public void FacebookBonusNoticeForANewFacebookPlayerNotForAGuest()
    {
        // The Facebook run is disposed before the guest run starts, so the guest's screen holds
        // nothing left over from it.
        using (var game = new Game())
        {
            SignInWithFacebook(game, NewId());
            Assert.True(game.Shows("[FacebookLoginBonusDialog]"), game.Screen);
        }
        using var guest = new Game();
        guest.SignInAsGuest();
        guest.Wait(1);
        Assert.DoesNotContain("[FacebookLoginBonusDialog]", guest.Screen);
        Assert.DoesNotContain("[UpgradePopup]", guest.Screen);
    }
}
