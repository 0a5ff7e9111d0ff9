// Stands in for the DalreTro game server's cash table: seats, a hold'em hand, the house player and the hand ranking.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace DalreTro.StandIn
{
    class Seat
    {
        public Player p;
        public int index;
        public long stack, bet, total;
        public bool inHand, folded, allIn, acted;
        public string lastAction = "";
        public long lastAmount;
        public readonly List<string> cards = new List<string>();
    }

    class Table
    {
        const int TURN_TIME = 30;
        const double BOT_WAIT = 0.5, STREET_WAIT = 0.4, NEXT_HAND_WAIT = 2;

        readonly World w;
        public readonly string id;
        public readonly int number;
        readonly long sb, bb, buyIn;
        readonly List<Seat> seats = new List<Seat>();
        readonly List<string> board = new List<string>();
        List<string> deck;
        string stage = "waiting";
        bool handOn, closed, showdown;
        int handNo;
        Seat button, sbSeat, bbSeat, turn;
        long currentBet, minRaise;

        public Table(World w, int number, long sb, long bb)
        {
            this.w = w; this.number = number; this.sb = sb; this.bb = bb;
            id = number.ToString();
            buyIn = bb * World.MAX_BB;
        }

        public Seat SeatOf(Player p) => seats.Find(s => s.p == p);

        IEnumerable<Seat> Live => seats.Where(s => s.inHand && !s.folded);

        public void Later(double seconds, Action action)
        {
            int hand = handNo;
            w.Later(seconds, () => { if (!closed && hand == handNo) action(); });
        }

        public void Sit(Player p, int index, long amount)
        {
            p.bankroll -= amount;
            p.table = this;
            seats.Add(new Seat { p = p, index = index, stack = amount });
            seats.Sort((a, b) => a.index.CompareTo(b.index));
        }

        public void Leave(Player p)
        {
            Seat s = SeatOf(p);
            if (s == null) return;
            p.bankroll += s.stack;
            p.table = null;
            seats.Remove(s);
            if (seats.Any(x => !x.p.isHouse)) return;
            closed = true;
            foreach (var x in seats) x.p.table = null;
        }

        #region Messages
        public JsonObject Note(string type) => new JsonObject { ["room_name"] = "cash_games", ["room_id"] = id, ["response_type"] = type };

        public void Send(Player p, JsonObject n) => p.conn?.Notify(Conn.ROOM_NOTIFY, n);

        void Broadcast(Func<Player, JsonObject> note)
        {
            foreach (var s in seats.ToList())
                if (!s.p.isHouse) Send(s.p, note(s.p));
        }

        void Broadcast(JsonObject n) => Broadcast(_ => n);

        static JsonObject Stake(long sb, long bb) => new JsonObject { ["small_blind"] = sb, ["big_blind"] = bb };

        string SeatName(Seat s) => s == sbSeat ? "sb" : s == bbSeat ? "bb" : "xx";

        JsonArray Cards(Seat s, Player viewer) =>
            new JsonArray(s.cards.Select(c => (JsonNode)(s.p == viewer || showdown && !s.folded ? c : "back")).ToArray());

        JsonArray Actions(Seat s) =>
            new JsonArray(Legal(s).Select(a => (JsonNode)new JsonObject { ["action"] = a.Key, ["action_money"] = a.Value }).ToArray());

        JsonObject SeatJson(Seat s, Player viewer) => new JsonObject
        {
            ["player_id"] = s.p.id, ["player_index"] = s.index, ["image_url"] = s.p.isHouse ? "/bots/" + s.p.image + ".png" : "",
            ["seat_name"] = SeatName(s), ["player_name"] = s.p.name, ["player_role"] = s.p.isHouse ? "house" : "player",
            ["fb_id"] = s.p.fbId, ["last_action"] = s.lastAction, ["last_action_amount"] = s.lastAmount,
            ["user_data"] = s.p.userData?.DeepClone() ?? new JsonObject { ["avatar_info"] = "", ["avatar_type"] = 0 },
            ["playing_money"] = s.stack, ["time_left"] = s == turn ? TURN_TIME : 0, ["card_array"] = Cards(s, viewer),
            ["is_active"] = s.inHand && !s.folded
        };

        public void Joined(Player p)
        {
            Seat s = SeatOf(p);
            Broadcast(viewer =>
            {
                var n = Note("user_joined");
                n["seat_array"] = new JsonArray(SeatJson(s, viewer));
                n["table_number"] = number;
                n["possible_action_array"] = new JsonArray();
                return n;
            });
        }

        public void SendState(Player viewer)
        {
            var n = Note("refresh_table");
            n["table_cost"] = 0;
            n["table_color"] = "#0B6623";
            n["table_stake"] = Stake(sb, bb);
            n["seat_array"] = new JsonArray(seats.Select(s => (JsonNode)SeatJson(s, viewer)).ToArray());
            n["table_number"] = number;
            Seat own = SeatOf(viewer);
            n["possible_action_array"] = own != null && own == turn ? Actions(own) : new JsonArray();
            n["pot_amount"] = Pot;
            n["current_bet"] = currentBet;
            n["game_stage"] = stage;
            n["community_card_array"] = new JsonArray(board.Select(c => (JsonNode)c).ToArray());
            Send(viewer, n);
            if (own == turn && turn != null) Send(viewer, TurnNote());
            if (own != null && own.stack == 0 && !handOn) Send(viewer, RejoinPopup(own));
        }

        JsonObject RejoinPopup(Seat s)
        {
            var n = Note("rejoin_popup");
            n["seat_array"] = new JsonArray(new JsonObject { ["player_id"] = s.p.id, ["bankroll"] = s.p.bankroll, ["wait_time"] = TURN_TIME });
            return n;
        }

        public void Chat(Player p, JsonNode q)
        {
            Seat s = SeatOf(p);
            if (s == null) return;
            var n = Note("user_chat");
            n["chat_msg"] = World.Str(q["chat_msg"]) ?? "";
            n["player_index"] = s.index;
            n["status_code"] = 0;
            Broadcast(n);
        }

        public void Rebuy(Player p, long amount)
        {
            Seat s = SeatOf(p);
            var n = Note("rejoin_table");
            bool ok = s != null && s.stack == 0 && amount >= bb && amount <= p.bankroll;
            if (ok)
            {
                p.bankroll -= amount;
                s.stack = amount;
            }
            n["status_code"] = ok ? 0 : 1;
            n["playing_money"] = s?.stack ?? 0;
            n["bankroll"] = p.bankroll;
            Send(p, n);
            if (ok) Later(1, TryStart);
        }
        #endregion

        #region Hand
        long Pot => seats.Sum(s => s.total);

        Seat After(Seat from, Func<Seat, bool> ok)
        {
            int start = from == null ? -1 : seats.IndexOf(from);
            for (int k = 1; k <= seats.Count; k++)
            {
                Seat s = seats[((start + k) % seats.Count + seats.Count) % seats.Count];
                if (ok(s)) return s;
            }
            return null;
        }

        public void TryStart()
        {
            if (handOn || closed || seats.Any(s => !s.p.isHouse && (s.stack == 0 || s.p.conn == null))) return;
            foreach (var s in seats.Where(s => s.p.isHouse && s.stack == 0)) { s.p.bankroll -= buyIn; s.stack = buyIn; }
            if (seats.Count(s => s.stack > 0) < 2) return;
            handOn = true;
            showdown = false;
            handNo++;
            stage = "pre_flop";
            board.Clear();
            var ranks = "23456789TJQKA";
            deck = ranks.SelectMany(r => "SHDC".Select(c => r + "" + c)).OrderBy(_ => w.rnd.Next()).ToList();
            foreach (var s in seats)
            {
                s.inHand = s.stack > 0;
                s.folded = s.allIn = s.acted = false;
                s.bet = s.total = s.lastAmount = 0;
                s.lastAction = "";
                s.cards.Clear();
            }
            button = After(button, s => s.inHand);
            bool headsUp = seats.Count(s => s.inHand) == 2;
            sbSeat = headsUp ? button : After(button, s => s.inHand);
            bbSeat = After(sbSeat, s => s.inHand);
            var start = Note("start_game");
            start["table_stake"] = Stake(sb, bb);
            start["seat_array"] = new JsonArray(seats.Select(s => (JsonNode)new JsonObject
            {
                ["player_index"] = s.index, ["player_id"] = s.p.id, ["playing_money"] = s.stack, ["seat_name"] = SeatName(s), ["is_active"] = s.inHand
            }).ToArray());
            Broadcast(start);
            currentBet = 0;
            Bet(sbSeat, "bet", sb);
            Bet(bbSeat, "bet", bb);
            sbSeat.acted = bbSeat.acted = false;
            currentBet = bb;
            minRaise = bb;
            foreach (var s in seats.Where(s => s.inHand)) s.cards.AddRange(Deal(2));
            Broadcast(viewer =>
            {
                var n = Note("dealer_action");
                n["action"] = "hole_cards";
                n["seat_array"] = new JsonArray(seats.Where(s => s.inHand).Select(s => (JsonNode)new JsonObject
                {
                    ["player_index"] = s.index, ["player_id"] = s.p.id, ["card_array"] = Cards(s, viewer)
                }).ToArray());
                return n;
            });
            Advance(bbSeat);
        }

        IEnumerable<string> Deal(int count)
        {
            var cards = deck.Take(count).ToList();
            deck.RemoveRange(0, count);
            return cards;
        }

        Dictionary<string, long> Legal(Seat s)
        {
            var legal = new Dictionary<string, long>();
            if (s == null || !s.inHand || s.folded || s.allIn) return legal;
            long toCall = currentBet - s.bet;
            legal["fold"] = 0;
            if (toCall == 0) legal["check"] = 0;
            else if (s.stack > toCall) legal["call"] = toCall;
            if (s.stack > toCall + minRaise && Live.Count(x => !x.allIn) > 1) legal[currentBet == 0 ? "bet" : "raise"] = toCall + minRaise;
            legal["all_in"] = s.stack;
            return legal;
        }

        void Bet(Seat s, string action, long amount)
        {
            amount = Math.Min(amount, s.stack);
            s.stack -= amount;
            s.bet += amount;
            s.total += amount;
            s.allIn = s.stack == 0;
            if (s.bet > currentBet)
            {
                minRaise = Math.Max(minRaise, s.bet - currentBet);
                currentBet = s.bet;
                foreach (var x in seats) x.acted = false;
            }
            s.acted = true;
            s.lastAction = action;
            s.lastAmount = amount;
            var n = Note("player_action");
            n["player_index"] = s.index;
            n["player_id"] = s.p.id;
            n["action"] = action;
            n["action_money"] = amount;
            n["playing_money"] = s.stack;
            Broadcast(n);
        }

        public void Act(Seat s, string action, long amount)
        {
            var legal = Legal(s);
            if (!handOn || s == null || s != turn || action == null || !legal.ContainsKey(action)) return;
            long put = action == "bet" || action == "raise" ? Math.Clamp(amount, legal[action], s.stack) : legal[action];
            turn = null;
            s.folded = action == "fold";
            Bet(s, action, put);
            Advance(s);
        }

        void Advance(Seat last)
        {
            var live = Live.ToList();
            if (live.Count == 1) { Finish(); return; }
            var canAct = live.Where(s => !s.allIn).ToList();
            Seat next = After(last, s => canAct.Contains(s) && (s.bet < currentBet || !s.acted && canAct.Count > 1));
            if (next != null) { Turn(next); return; }
            Later(STREET_WAIT, NextStreet);
        }

        JsonObject TurnNote()
        {
            var n = Note("player_turn");
            n["player_index"] = turn.index;
            n["player_id"] = turn.p.id;
            n["time_left"] = TURN_TIME;
            n["current_bet"] = currentBet;
            n["pot_amount"] = Pot;
            n["possible_action_array"] = Actions(turn);
            return n;
        }

        void Turn(Seat s)
        {
            turn = s;
            Broadcast(TurnNote());
            if (s.p.isHouse) Later(BOT_WAIT, () => HouseAct(s));
        }

        void HouseAct(Seat s)
        {
            var legal = Legal(s);
            Act(s, legal.ContainsKey("check") ? "check" : legal.ContainsKey("call") ? "call" : "all_in", 0);
        }

        void NextStreet()
        {
            foreach (var s in seats) { s.bet = 0; s.acted = false; }
            currentBet = 0;
            minRaise = bb;
            if (board.Count == 5) { Showdown(); return; }
            board.AddRange(Deal(board.Count == 0 ? 3 : 1));
            stage = board.Count == 3 ? "flop" : board.Count == 4 ? "turn" : "river";
            var n = Note("dealer_action");
            n["action"] = "show_community_cards";
            n["card_array"] = new JsonArray(board.Select(c => (JsonNode)c).ToArray());
            Broadcast(n);
            var canAct = Live.Where(s => !s.allIn).ToList();
            if (canAct.Count < 2) { Later(STREET_WAIT, NextStreet); return; }
            Turn(After(button, canAct.Contains));
        }

        void Showdown()
        {
            stage = "showdown";
            showdown = true;
            foreach (var s in Live)
            {
                var hand = Eval(s.cards.Concat(board).ToList());
                var n = Note("dealer_action");
                n["action"] = "show_cards";
                n["player_index"] = s.index;
                n["player_id"] = s.p.id;
                n["card_array"] = new JsonArray(s.cards.Select(c => (JsonNode)c).ToArray());
                n["hand_name"] = World.HAND_NAMES[hand.rank];
                n["hand_rank"] = hand.rank;
                Broadcast(n);
            }
            Finish();
        }

        void Finish()
        {
            var inHand = seats.Where(s => s.inHand).ToList();
            var live = Live.ToList();
            var hands = live.ToDictionary(s => s, s => showdown ? Eval(s.cards.Concat(board).ToList()) : (score: 0L, rank: 0));
            var payout = inHand.ToDictionary(s => s, s => 0L);
            var won = new HashSet<Seat>();
            long pot = Pot, done = 0;
            foreach (long level in inHand.Select(s => s.total).Distinct().OrderBy(l => l))
            {
                long part = inHand.Sum(s => Math.Min(s.total, level) - Math.Min(s.total, done));
                var eligible = live.Where(s => s.total >= level).ToList();
                if (eligible.Count == 0) eligible = live;
                long best = eligible.Max(s => hands[s].score);
                var winners = eligible.Where(s => hands[s].score == best).ToList();
                for (int i = 0; i < winners.Count; i++) payout[winners[i]] += part / winners.Count + (i == 0 ? part % winners.Count : 0);
                if (inHand.Count(s => s.total > done) > 1) won.UnionWith(winners);
                done = level;
            }
            var over = Note("game_over");
            over["pot_amount"] = pot;
            var array = new JsonArray();
            foreach (var s in inHand)
            {
                s.stack += payout[s];
                int rank = hands.TryGetValue(s, out var h) ? h.rank : 0;
                array.Add(new JsonObject
                {
                    ["player_index"] = s.index, ["player_id"] = s.p.id, ["playing_money"] = s.stack,
                    ["game_result"] = won.Contains(s) ? "win" : s.folded ? "fold" : "lose",
                    ["hand_rank"] = rank, ["hand_name"] = World.HAND_NAMES[rank], ["payout"] = payout[s]
                });
            }
            over["seat_array"] = array;
            Broadcast(over);
            foreach (var s in inHand.Where(s => !s.p.isHouse))
                Send(s.p, Progress(s.p, won.Contains(s), payout[s] - s.total, payout[s], hands.TryGetValue(s, out var h) ? h.rank : 0));
            handOn = showdown = false;
            turn = null;
            stage = "waiting";
            board.Clear();
            currentBet = 0;
            foreach (var s in seats)
            {
                s.inHand = false;
                s.bet = s.total = 0;
                s.cards.Clear();
                if (s.stack == 0 && !s.p.isHouse) Send(s.p, RejoinPopup(s));
            }
            Later(NEXT_HAND_WAIT, TryStart);
        }

        JsonObject Progress(Player p, bool won, long net, long payout, int rank)
        {
            var milestones = new JsonArray();
            var collectables = new JsonArray();
            void Collect(string code, int value)
            {
                if (p.collectables[code] >= value) return;
                p.collectables[code] = value;
                collectables.Add(code);
            }
            p.xps += won ? 30 : 10;
            while (p.xps >= 100) { p.xps -= 100; p.level++; p.freeSpins++; }
            if (won)
            {
                p.handsWon++;
                p.maxChipsWon = Math.Max(p.maxChipsWon, payout);
                p.weeklyWinnings += Math.Max(net, 0);
                p.bestStreak = Math.Max(p.bestStreak, ++p.streak);
                if (rank > 0) Collect((15 + Math.Min(rank, 9)).ToString(), p.collectables[(15 + Math.Min(rank, 9)).ToString()] + 1);
                Collect("25", p.bestStreak);
            }
            else
            {
                p.handsLost++;
                p.streak = 0;
            }
            foreach (var code in World.MilestoneCodes.Where(c => !p.milestones[c]))
            {
                int c = int.Parse(code);
                if (c <= 5 ? p.handsWon >= new[] { 0, 0, 1, 10, 50, 100 }[c] : won && rank == c - 5)
                {
                    p.milestones[code] = true;
                    milestones.Add(code);
                }
            }
            var n = Note("hand_over_result");
            n["milestones_achieved"] = milestones;
            n["collectables_achieved"] = collectables;
            n["level_name"] = p.levelName;
            n["xps"] = p.xps;
            n["level"] = p.level;
            n["is_credited"] = net > 0;
            n["amount"] = Math.Abs(net);
            return n;
        }
        #endregion

        #region Hand ranking
        static (long score, int rank) Eval(List<string> cards)
        {
            (long score, int rank) best = (-1, 0);
            int n = cards.Count;
            for (int a = 0; a < n; a++) for (int b = a + 1; b < n; b++) for (int c = b + 1; c < n; c++)
                for (int d = c + 1; d < n; d++) for (int e = d + 1; e < n; e++)
                {
                    var five = Score(new[] { cards[a], cards[b], cards[c], cards[d], cards[e] });
                    if (five.score > best.score) best = five;
                }
            return best;
        }

        static (long score, int rank) Score(string[] five)
        {
            int[] r = five.Select(c => "23456789TJQKA".IndexOf(c[0]) + 2).ToArray();
            bool flush = five.Select(c => c[1]).Distinct().Count() == 1;
            var groups = r.GroupBy(x => x).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            var d = r.Distinct().OrderByDescending(x => x).ToList();
            int high = d.Count == 5 && d[0] - d[4] == 4 ? d[0] : d.SequenceEqual(new[] { 14, 5, 4, 3, 2 }) ? 5 : 0;
            int cat = high > 0 && flush ? 8 : groups[0].Count() == 4 ? 7 : groups[0].Count() == 3 && groups[1].Count() == 2 ? 6
                : flush ? 5 : high > 0 ? 4 : groups[0].Count() == 3 ? 3 : groups[0].Count() == 2 && groups[1].Count() == 2 ? 2
                : groups[0].Count() == 2 ? 1 : 0;
            var kickers = high > 0 ? new List<int> { high } : groups.Select(g => g.Key).ToList();
            long score = cat;
            for (int i = 0; i < 5; i++) score = score * 15 + (i < kickers.Count ? kickers[i] : 0);
            return (score, cat == 8 && high == 14 ? 10 : cat + 1);
        }
        #endregion
    }
}
