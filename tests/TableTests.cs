/*
 * Drives the poker table through the Game harness and checks both the rendered Screen text and
 * live objects reached by reflection. Seated joins a table and is the starting point of most
 * tests. Scene walks a Unity object's component along a dotted path, and Table reads fields of the
 * client's current table info. Notify feeds a raw server message into the client's response
 * handler, and ServerBankroll reads the bankroll the server keeps, so client and server state can
 * be compared.
 */
using System.Reflection;
using Xunit;

/// <summary>
/// xUnit runs tests in one collection one after another, so these tests never run in parallel with
/// others in "game".
/// </summary>
[Collection("game")]
public class TableTests
{
    // At a new table the user has the button: small blind, first to act once the house player sits.
    static void Seated(Game game)
    {
        game.JoinTable();
        // Shows is expected to wait for the text, so a false result fails with the whole screen as
        // the message.
        Assert.True(game.Shows("CALL $10"), game.Screen);
    }

    // An active scene object's component, and a chain of its fields or properties.
    internal static object Scene(Game game, string obj, string type, string path)
    {
        // Find is a static Unity method, hence the null target; GetComponent is then looked up by
        // the component's type name as a string.
        object o = Assembly(game, "unity").GetType("UnityEngine.GameObject").GetMethod("Find").Invoke(null, new object[] { obj });
        o = o.GetType().GetMethod("GetComponent", new[] { typeof(string) }).Invoke(o, new object[] { type });
        // Each segment that parses as an int indexes an array; any other segment reads a public
        // field, falling back to a public property when no field has that name. For
        // "stackManager.stacks.0" this reads the field stackManager, then stacks, then element 0
        // of that array.
        foreach (var name in path.Split('.'))
            o = int.TryParse(name, out int i) ? ((System.Array)o).GetValue(i)
                : o.GetType().GetField(name)?.GetValue(o) ?? o.GetType().GetProperty(name).GetValue(o);
        return o;
    }

    // The chip stack on a stack slot: stack_<n>(Clone) holds n + 1 chips.
    static string Chips(Game game, string obj, string type)
    {
        // Only the first stack slot is read, and its first child's object name is returned for the
        // caller to compare, for example "stack_3(Clone)" for four chips.
        object slot = Scene(game, obj, type, "stackManager.stacks.0");
        object stack = slot.GetType().GetMethod("GetChild").Invoke(slot, new object[] { 0 });
        return (string)stack.GetType().GetProperty("name").GetValue(stack);
    }

    /// <summary>
    /// The name selects a private instance field of Game that holds an Assembly, such as "unity" or
    /// "game".
    /// </summary>
    static Assembly Assembly(Game game, string name) => (Assembly)typeof(Game).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

    // A room notify as the game server sends it, handled as the game client hands it on.
    static void Notify(Game game, string json)
    {
        var handler = Assembly(game, "game").GetType("com.zalrenix.dalretro.server.GCHandler");
        var notify = System.Enum.Parse(Assembly(game, "game").GetType("com.zalrenix.dalretro.server.GCListener"), "NOTIFY");
        // HandleResponse is static and takes the listener kind plus the JSON text; the short wait
        // afterwards gives the scene time to react before the test reads Screen.
        handler.GetMethod("HandleResponse").Invoke(null, new object[] { notify, json });
        game.Wait(0.1f);
    }

    // The bankroll the stand-in game server holds for the signed-in player.
    static long ServerBankroll(Game game)
    {
        // The server state sits in a private static field, and its players dictionary is keyed by
        // the same playerId the client holds.
        var world = typeof(DalreTro.StandIn.StandInServers).GetField("world", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var players = (System.Collections.IDictionary)world.GetType().GetField("players", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(world);
        var player = players[game.Player("playerId")];
        return (long)player.GetType().GetField("bankroll").GetValue(player);
    }

    static object Table(Game game, string member)
    {
        // Fields are read from the static Instance of the client's table info, so the result
        // reflects whichever table the client joined most recently.
        var table = game.Get("com.zalrenix.dalretro.poker.RefreshTableInfo", "Instance");
        return table.GetType().GetField(member).GetValue(table);
    }

    [Fact]
    public void StakesAndBuyInOpenTheCashTable()
    {
        using var game = new Game();
        Seated(game);
        Assert.Contains("[PokerManager]", game.Screen);
        // $400 is the user's buy-in stack, and the split count of 2 means exactly two players are
        // drawn: the user and the house player.
        Assert.Contains("$400", game.Screen);
        Assert.Contains("[PokerDealer]", game.Screen);
        Assert.Equal(2, game.Screen.Split("[PokerPlayer]").Length - 1);
    }

    [Fact]
    public void StakesDialogDisablesSelectUnderTheMinimumAndPlayAboveTheBankroll()
    {
        using var game = new Game();
        game.SignInAsGuest();
        // The guest bankroll is set before the cash game is opened so the stakes dialog checks its
        // buttons against 405.
        game.SetPlayer("bankRoll", 405.0);
        game.Do("tap MainScreen OnClickCashGame");
        game.Do("tap LeaderboardManager handleVisitCasino");
        game.Do("tap VisitCasino onVisitCasinoComplete");
        Assert.True(game.Shows("[StakesDialog]"), game.Screen);
        Assert.True((bool)Scene(game, "stakes_dialog", "StakesDialog", "selectStakesButton.interactable"));
        // One step up the stakes slider returns a reply containing #ff0000ff, and at that step
        // Select becomes disabled.
        Assert.Contains("#ff0000ff", game.Do("tap stakesSlider/CustomSlider onUp"));
        Assert.False((bool)Scene(game, "stakes_dialog", "StakesDialog", "selectStakesButton.interactable"));
        // The stakes go back down before selecting, so the buy-in step starts from a stake the
        // bankroll allows.
        game.Do("tap stakesSlider/CustomSlider onDown");
        game.Do("tap StakesDialog onSelectStakes");
        Assert.True((bool)Scene(game, "stakes_dialog", "StakesDialog", "playButton.interactable"));
        Assert.Contains("#ff0000ff", game.Do("tap buyInSlider/CustomSlider onUp"));
        Assert.False((bool)Scene(game, "stakes_dialog", "StakesDialog", "playButton.interactable"));
    }

    [Fact]
    public void AHandIsPlayedToTheShowdownAndTheWinnerShown()
    {
        using var game = new Game();
        Seated(game);
        Assert.DoesNotContain("CHECK", game.Screen);
        // The second bent card stays hidden until both hole cards have been placed and the
        // two-second wait has passed.
        Assert.False((bool)Scene(game, "seat_0", "SeatZone", "bendCards.1.gameObject.activeSelf"));
        game.Do("tap PokerDealer placeHoleCard 0");
        game.Do("tap PokerDealer placeHoleCard 1");
        game.Wait(2);
        Assert.True((bool)Scene(game, "seat_0", "SeatZone", "bendCards.1.gameObject.activeSelf"));
        game.Do("tap action_1/PokerActionManager OnClickAction");
        Assert.True(game.Shows("[ ] CALL"), game.Screen);
        // The call costs $10, leaving the $400 stack at $390, and the pot then holds both players'
        // $20 for a total of 40.
        Assert.Contains("$390\n      call", game.Screen);
        Assert.True(game.Until(() => (string)Scene(game, "pot_money", "Text", "text") == "40"));
        Assert.Equal("stack_3(Clone)", Chips(game, "pot", "TablePotManager"));
        // One pass for each of the three streets after the preflop call; each pass taps action_4
        // and waits for the next pre-select CHECK.
        for (int i = 0; i < 3; i++)
        {
            Assert.True(game.Shows("BET $20"), game.Screen);
            game.Do("tap action_4/PokerActionManager OnClickAction");
            Assert.True(game.Shows("[ ] CHECK"), game.Screen);
        }
        Assert.True(game.Shows("[DealerMessage]"), game.Screen);
        // After the three streets the board holds all five community cards and the dealer message
        // is showing.
        Assert.Equal(5, ((System.Collections.IList)Table(game, "communityCards")).Count);
        Assert.Contains((string)Table(game, "winHandName"), game.Screen);
        // Either seat may win, so the test only requires that one of the two winner markers is
        // active.
        Assert.True((bool)Scene(game, "player_profile_0", "PlayerProfile", "winner.activeSelf")
            || (bool)Scene(game, "player_profile_1", "PlayerProfile", "winner.activeSelf"));
    }

    [Fact]
    public void PreSelectedActionIsPlayedWhenLegalAndIgnoredWhenNot()
    {
        using var game = new Game();
        Seated(game);
        game.Do("tap action_1/PokerActionManager OnClickAction");
        Assert.True(game.Shows("[ ] CALL"), game.Screen);
        // The first tap offers CALL as a pre-select, and the second tap marks it, which the tap's
        // reply shows as [x].
        Assert.Contains("[x] CALL", game.Do("tap action_1/PokerActionManager OnClickAction"));
        Assert.True(game.Shows("BET $20"), game.Screen);
        game.Do("tap action_4/PokerActionManager OnClickAction");
        Assert.True(game.Shows("[ ] CHECK"), game.Screen);
        // Pre-selecting action_4 here must let play continue on its own until a five-card board
        // and the next BET $20 appear.
        game.Do("tap action_4/PokerActionManager OnPreSelect true");
        Assert.True(game.Shows("BET $20"), game.Screen);
        Assert.Equal(5, ((System.Collections.IList)Table(game, "communityCards")).Count);
    }

    [Fact]
    public void ChatTypedOrPickedShowsInTheSeatsBubble()
    {
        using var game = new Game();
        Seated(game);
        game.Do("tap HudDialogManager showDialog CHAT_DIALOG true");
        // message_2 is a quick-pick line, and its text appears inside the popup area.
        game.Do("tap message_2/Press Click");
        Assert.True(game.Shows("[PopupManager]\n        hahaha !!"), game.Screen);
        game.Do("tap HudDialogManager showDialog CHAT_DIALOG true");
        game.Do("tap chatInputField/Keys Type \"good luck\"");
        game.Do("tap ChatManager onSendChat");
        Assert.True(game.Shows("good luck"), game.Screen);
        // After sending, the chat dialog and the HUD dialog background are both closed.
        Assert.DoesNotContain("[ChatManager]", game.Screen);
        Assert.False((bool)Scene(game, "hud_dialogs", "HudDialogZone", "background.gameObject.activeSelf"));
    }

    [Fact]
    public void TappingASeatShowsThatPlayersProfile()
    {
        using var game = new Game();
        Seated(game);
        game.Do("tap player_profile_1/Press Click");
        Assert.True(game.Shows("[UserProfileDialog]"), game.Screen);
        // The players dictionary is indexed with the boxed int 1, the house player's seat, and the
        // name is searched only in the text that follows the profile dialog header.
        var house = ((System.Collections.IDictionary)Table(game, "playersInfo"))[1];
        Assert.Contains((string)house.GetType().GetField("playerName").GetValue(house), game.Screen.Substring(game.Screen.IndexOf("[UserProfileDialog]")));
    }

    [Fact]
    public void NewTableReopensTheStakesAndHomeLeavesToTheMainScreen()
    {
        using var game = new Game();
        Seated(game);
        // The room id is kept so the test can check that the new table is a different room.
        string room = (string)Table(game, "tableId");
        game.Do("tap HudManager onJoinNewTable");
        Assert.True(game.Shows("[StakesDialog]"), game.Screen);
        Assert.DoesNotContain("[PokerManager]", game.Screen);
        game.Do("tap StakesDialog onSelectStakes");
        game.Do("tap StakesDialog OnSelectBuyIn");
        Assert.True(game.Shows("$400"), game.Screen);
        Assert.NotEqual(room, Table(game, "tableId"));
        game.Do("tap HudManager onHomeButtonClicked");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
        Assert.DoesNotContain("[PokerManager]", game.Screen);
        Assert.DoesNotContain("[HudManager]", game.Screen);
        // Leaving the table must leave the client's bankroll equal to the one the server holds.
        Assert.Equal(ServerBankroll(game), (double)game.Player("bankRoll"));
    }

    [Fact]
    public void BustedPlayerBuysInAgainFromTheRejoinDialog()
    {
        using var game = new Game();
        Seated(game);
        // The loop stops after 40 rounds, when Until times out, or as soon as the rejoin dialog
        // appears; each round waits until either ALL_IN or the dialog is on screen.
        for (int i = 0; i < 40 && game.Until(() => game.Screen.Contains("ALL_IN $") || game.Screen.Contains("[RejoinDialog]")) && !game.Screen.Contains("[RejoinDialog]"); i++)
        {
            game.Do("tap action_5/PokerActionManager OnClickAction");
            // Waiting for the ALL_IN button to disappear keeps the next tap from landing on the
            // hand that has already been played.
            game.Until(() => !game.Screen.Contains("ALL_IN $"));
        }
        Assert.True(game.Shows("[RejoinDialog]"), game.Screen);
        // Raising the rejoin buy-in slider by one step shows $210, and Play then reseats the
        // player with the ALL_IN option available again.
        Assert.Contains("$210", game.Do("tap rejoin_dialog/buyInSlider/CustomSlider onUp"));
        game.Do("tap RejoinDialog OnClickPlay");
        Assert.True(game.Until(() => !game.Screen.Contains("[RejoinDialog]")), game.Screen);
        Assert.True(game.Shows("ALL_IN $"), game.Screen);
    }

    [Fact]
    public void FailedRejoinKeepsTheDialogOpenAndQuitLeavesTheTable()
    {
        using var game = new Game();
        Seated(game);
        string room = (string)Table(game, "tableId");
        string id = (string)game.Player("playerId");
        // Every message shares this room prefix, which ends just after the response_type key so
        // each call only adds its own type and fields.
        string note = "{\"room_name\":\"cash_games\",\"room_id\":\"" + room + "\",\"response_type\":";
        Notify(game, note + "\"rejoin_popup\",\"seat_array\":[{\"player_id\":\"" + id + "\",\"bankroll\":49590,\"wait_time\":30}]}");
        Assert.Contains("[RejoinDialog]", game.Screen);
        // A rejoin_table with status_code 1 must leave the dialog open, while status_code 0 closes
        // it.
        Notify(game, note + "\"rejoin_table\",\"status_code\":1}");
        Assert.Contains("[RejoinDialog]", game.Screen);
        Notify(game, note + "\"rejoin_table\",\"status_code\":0}");
        Assert.DoesNotContain("[RejoinDialog]", game.Screen);
        // The popup is sent again so Quit can be tested from an open dialog.
        Notify(game, note + "\"rejoin_popup\",\"seat_array\":[{\"player_id\":\"" + id + "\",\"bankroll\":49590,\"wait_time\":30}]}");
        game.Do("tap RejoinDialog OnClickQuit");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
        Assert.DoesNotContain("[PokerManager]", game.Screen);
    }

    [Fact]
    public void SoundAndMusicTogglesFlipTheSavedSettingAndTheHudIcons()
    {
        using var game = new Game();
        Seated(game);
        game.Do("tap soundToggle/SoundToggle OnValueChanged false");
        game.Do("tap musicToggle/SoundToggle OnValueChanged false");
        Assert.False((bool)game.Get("com.zalrenix.dalretro.util.C", "isSound"));
        Assert.False((bool)game.Get("com.zalrenix.dalretro.util.C", "isMusic"));
        // Turning a toggle off makes the HUD image use the second sprite of that icon's pair, so
        // the test compares the two by reference.
        Assert.Same(Scene(game, "hud", "HudManager", "sound.1"), Scene(game, "hud", "HudManager", "soundImg.overrideSprite"));
        Assert.Same(Scene(game, "hud", "HudManager", "music.1"), Scene(game, "hud", "HudManager", "musicImg.overrideSprite"));
        game.Do("tap HudManager onHomeButtonClicked");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
        game.Do("tap MainScreen OnClickSettings");
        Assert.False((bool)Scene(game, "settings_screen", "SettingsManager", "soundCheck.activeSelf"));
        // The settings screen starts with sound off, as saved from the HUD toggle, and one click
        // switches it on both in the saved setting and in the check mark.
        game.Do("tap SettingsManager OnClickSound");
        Assert.True((bool)game.Get("com.zalrenix.dalretro.util.C", "isSound"));
        Assert.True((bool)Scene(game, "settings_screen", "SettingsManager", "soundCheck.activeSelf"));
    }
}
