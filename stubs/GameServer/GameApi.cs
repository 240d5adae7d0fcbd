// Stand-in for the game's API server: the rest of APIProxy's table that the game calls. Lists the server alone decides (quests, gacha,
// shop, missions, ...) come from the seed's "content" object under the API's name, else an empty list of the shape the
// callers read; calls that change the player's holdings change the in-memory state and answer from it. No game rules
// (drop rates, level growth, battle outcome) are computed: such answers keep before == after. An item's param is what it
// gives (act points, a gift's trust exp).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class StandInServer
    {
        void AddRoutes()
        {
            AddMemberRoutes();
            AddCharaRoutes();
            AddBoxRoutes();
            AddFriendRoutes();
            AddContentRoutes();
        }

        /// <summary>The seed's content["name"], or the skeleton.</summary>
        JsonObject Content(string name, JsonObject skeleton) => Seed["content"]?[name]?.DeepClone() as JsonObject ?? skeleton;

        static JsonObject Chara(Call c)
        {
            string id = c.Str("chara_id"), group = c.Str("chara_group_id");
            return (id.Length > 0 ? CharaOf(c.User, "chara_id", id) : null) ?? (group.Length > 0 ? CharaOf(c.User, "chara_group_id", group) : null)
                ?? throw new ApiError("errors.chara.notfound");
        }

        static JsonObject Item(User user, string itemId) =>
            user.List("item").OfType<JsonObject>().FirstOrDefault(i => i["item_id"]?.ToString() == itemId);

        /// <summary>Takes n of an item; the answer is {item_id, cnt_after}.</summary>
        static JsonObject UseItem(User user, string itemId, int n)
        {
            JsonObject item = Item(user, itemId);
            int cnt = In(item?["cnt"]) ?? 0;
            if (item == null || cnt < n) throw new ApiError("errors.item.notenough");
            item["cnt"] = cnt - n;
            return new JsonObject { ["item_id"] = itemId, ["cnt_before"] = cnt, ["cnt_after"] = cnt - n };
        }

        /// <summary>Adds a reward (coins, item, chara, accessory) to the player's holdings.</summary>
        static void Grant(User user, JsonObject reward, long now)
        {
            string type = reward["reward_type"]?.ToString();
            JsonObject profile = P(user);
            switch (type)
            {
                case "gold_coin":
                case "silver_coin":
                case "copper_coin":
                    profile[type] = (Ln(profile[type]) ?? 0) + (Ln(reward[type]) ?? 0);
                    break;
                case "item":
                    JsonObject item = Item(user, reward["item_id"]?.ToString());
                    if (item == null)
                        user.List("item").Add(item = new JsonObject { ["item_id"] = reward["item_id"]?.ToString(), ["item_type"] = reward["item_type"]?.ToString(), ["param"] = reward["param"]?.DeepClone() ?? 0, ["cnt"] = 0 });
                    item["cnt"] = (In(item["cnt"]) ?? 0) + (In(reward["cnt"]) ?? 1);
                    break;
                case "chara":
                    if (CharaOf(user, "chara_id", reward["chara_id"]?.ToString()) == null)
                        user.List("chara").Add(new JsonObject { ["chara_id"] = reward["chara_id"]?.ToString(), ["costume_id"] = reward["chara_id"]?.ToString(), ["chara_group_id"] = reward["chara_group_id"]?.ToString() ?? string.Empty, ["chara_rank"] = 1, ["level"] = 1, ["trust_level"] = 1, ["get_time"] = now, ["slot"] = new JsonArray(), ["status"] = string.Empty });
                    break;
                case "accessory":
                    user.List("accessory").Add(new JsonObject { ["accessory_uqid"] = NextId(user, "accessory_seq"), ["accessory_id"] = reward["accessory_id"]?.ToString(), ["type"] = reward["type"]?.ToString() ?? string.Empty, ["level"] = 1, ["limit_over"] = 0, ["protect"] = false, ["get_time"] = now });
                    break;
            }
        }

        JsonObject Coins(User user)
        {
            var reply = new JsonObject();
            foreach (string coin in new[] { "gold_coin", "silver_coin", "copper_coin" })
            {
                reply[coin + "_before"] = P(user)[coin]?.DeepClone();
                reply[coin + "_after"] = P(user)[coin]?.DeepClone();
            }
            reply["reward_order"] = new JsonArray();
            return reply;
        }

        /// <summary>The profile's coin that a currency letter (G, S, C) names; null for another currency (an item).</summary>
        static string CoinOf(string currency) => currency switch { "G" => "gold_coin", "S" => "silver_coin", "C" => "copper_coin", _ => null };

        /// <summary>Puts the coins' _before values of an earlier Coins into reply.</summary>
        static void CoinsBefore(JsonObject reply, JsonObject before)
        {
            foreach (var kv in before) if (kv.Key.EndsWith("_before")) reply[kv.Key] = kv.Value?.DeepClone();
        }

        /// <summary>Grants (times times) the reward lists that source names in its reward_order; the reply carries them and the coins.</summary>
        JsonObject Granted(Call c, JsonObject source, int times)
        {
            JsonObject before = Coins(c.User);
            var reply = new JsonObject();
            foreach (var kv in source) reply[kv.Key] = kv.Value?.DeepClone();
            var order = reply["reward_order"] as JsonArray ?? new JsonArray();
            foreach (string key in order.Select(k => k?.ToString()))
                foreach (JsonObject reward in (reply[key] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                {
                    if (reward["cnt"] != null) reward["cnt"] = (In(reward["cnt"]) ?? 1) * times;
                    foreach (string coin in new[] { "gold_coin", "silver_coin", "copper_coin" }) if (reward[coin] != null) reward[coin] = (Ln(reward[coin]) ?? 0) * times;
                    Grant(c.User, reward, c.Now);
                }
            foreach (var kv in Coins(c.User)) if (kv.Key.EndsWith("_after")) reply[kv.Key] = kv.Value?.DeepClone();
            CoinsBefore(reply, before);
            reply["reward_order"] = order.DeepClone();
            return reply;
        }

        static JsonObject TrustUnchanged(JsonObject chara) => new JsonObject
        {
            ["chara_id"] = chara["chara_id"]?.ToString(), ["trust_level_before"] = chara["trust_level"]?.DeepClone(), ["trust_level_after"] = chara["trust_level"]?.DeepClone(),
            ["trust_exp_before"] = chara["trust_exp"]?.DeepClone(), ["trust_exp_after"] = chara["trust_exp"]?.DeepClone(),
            ["trust_exp_table"] = chara["trust_exp_table"]?.DeepClone() ?? new JsonArray(), ["reward_order"] = new JsonArray(),
        };

        void AddCharaRoutes()
        {
            Route("CharaList", "chara/list", c =>
            {
                JsonObject favorite = CharaOf(c.User, "chara_id", c.User.D["favorite_chara_id"]?.ToString());
                return new JsonObject { ["chara"] = c.User.List("chara").DeepClone(), ["favorite_chara_id"] = favorite?["chara_id"]?.ToString() ?? string.Empty, ["favorite_chara_group_id"] = favorite?["chara_group_id"]?.ToString() ?? string.Empty };
            });
            Route("Visit", "chara/visit", c => { Chara(c)["last_visit"] = c.Now; return new JsonObject(); });
            Route("SetFavorite", "chara/setfavorite", c =>
            {
                JsonObject chara = Chara(c);
                c.User.D["favorite_chara_id"] = chara["chara_id"]?.ToString();
                return new JsonObject
                {
                    ["favorite_type"] = c.Data["favorite_type"]?.DeepClone(), ["favorite_element_type"] = c.Data["favorite_element_type"]?.DeepClone(),
                    ["favorite_chara_id"] = chara["chara_id"]?.ToString(), ["favorite_chara_group_id"] = chara["chara_group_id"]?.ToString(),
                };
            });
            Route("Burnish", "chara/burnish", c =>
            {
                JsonObject chara = Chara(c);
                chara["burnish_flg"] = true;
                return new JsonObject { ["chara"] = TrustUnchanged(chara), ["return_gift"] = new JsonArray(), ["reward_order"] = new JsonArray(), ["chara_story_open"] = new JsonArray() };
            });
            Route("SetCostume", "chara/setcostume", c =>
            {
                JsonObject chara = Chara(c);
                chara["costume_id"] = c.Str("costume_id");
                return new JsonObject { ["chara"] = chara.DeepClone() };
            });
            Route("SetBackground", "chara/setbackground", c => { Chara(c)["background"] = c.Str("item_id"); return new JsonObject(); });
            Route("CsRead", "chara/csread", c =>
            {
                JsonObject chara = Chara(c);
                string scenario = c.Str("scenario_id");
                var story = chara["chara_story"] as JsonObject ?? new JsonObject();
                var all = new[] { "main", "sub", "cos" }.SelectMany(k => story[k] as JsonArray ?? new JsonArray()).OfType<JsonObject>();
                JsonObject read = all.FirstOrDefault(s => s["scenario_id"]?.ToString() == scenario);
                if (read == null) throw new ApiError("errors.csread.notopen");
                if (read["read"].IsTrue()) throw new ApiError("errors.csread.alreadyreadscenario");
                read["read"] = true;
                return new JsonObject { ["chara_id"] = chara["chara_id"]?.ToString(), ["chara_story"] = story.DeepClone() };
            });
            // Slots are filled in order from the uqids sent ("null" leaves a slot empty); an accessory leaves any other slot it was in.
            Route("SetSlot", "chara/setslot", c =>
            {
                JsonObject chara = Chara(c);
                var uqids = (c.Data["slot_accessory_uqid"] as JsonArray ?? new JsonArray()).Select(u => u?.ToString()).ToList();
                var changed = new List<JsonObject> { chara };
                foreach (JsonObject other in c.User.List("chara").OfType<JsonObject>().Where(o => o != chara))
                {
                    var slots = other["slot"] as JsonArray ?? new JsonArray();
                    foreach (JsonObject slot in slots.OfType<JsonObject>().Where(s => uqids.Contains(s["accessory_uqid"]?.ToString())).ToList())
                    {
                        slot["accessory_uqid"] = null; slot["accessory_id"] = null; slot["level"] = null; slot["limit_over"] = null;
                        if (!changed.Contains(other)) changed.Add(other);
                    }
                }
                var newSlots = new JsonArray();
                for (int i = 0; i < uqids.Count; i++)
                {
                    JsonObject acc = c.User.List("accessory").OfType<JsonObject>().FirstOrDefault(a => a["accessory_uqid"]?.ToString() == uqids[i]);
                    newSlots.Add(new JsonObject
                    {
                        ["no"] = i + 1, ["type"] = acc?["type"]?.ToString() ?? ((chara["slot"] as JsonArray)?.ElementAtOrDefault(i)?["type"]?.ToString() ?? string.Empty),
                        ["accessory_uqid"] = acc?["accessory_uqid"]?.DeepClone(), ["accessory_id"] = acc?["accessory_id"]?.DeepClone(),
                        ["level"] = acc?["level"]?.DeepClone(), ["limit_over"] = acc?["limit_over"]?.DeepClone(),
                    });
                }
                chara["slot"] = newSlots;
                return new JsonObject { ["chara"] = new JsonArray(changed.Select(ch => ch.DeepClone()).ToArray()) };
            });
            Route("Gifting", "chara/gift", c =>
            {
                JsonObject chara = Chara(c);
                JsonObject item = UseItem(c.User, c.Str("item_id"), 1), trust = TrustUnchanged(chara);
                // The gift adds its param to the trust exp; the trust level is then the count of trust_exp_table's levels whose exp
                // is reached (the table holds each level's starting exp), up to max_trust_level.
                long exp = (Ln(chara["trust_exp"]) ?? 0) + (In(Item(c.User, c.Str("item_id"))["param"]) ?? 0);
                int level = Math.Max(In(chara["trust_level"]) ?? 1, (chara["trust_exp_table"] as JsonArray ?? new JsonArray()).Count(t => Ln(t) <= exp));
                level = Math.Min(level, In(chara["max_trust_level"]) ?? level);
                trust["trust_exp_after"] = exp;
                trust["trust_level_after"] = level;
                chara["trust_exp"] = exp;
                chara["trust_level"] = level;
                return new JsonObject { ["chara_after_gift"] = new JsonObject { ["chara"] = trust }, ["item"] = item, ["return_gift"] = new JsonArray(), ["reward_order"] = new JsonArray(), ["chara_story_open"] = new JsonArray(), ["success_degree"] = string.Empty,
                    ["chara_after_care"] = Content("Gifting", new JsonObject())["chara_after_care"]?.DeepClone() ?? new JsonObject() };
            });
            Route("CharaReviseCheck", "chara/revisecheck", c =>
            {
                JsonObject chara = Chara(c);
                return new JsonObject { ["chara_id"] = chara["chara_id"]?.ToString(), ["soul_sheet"] = chara["soul_sheet"]?.DeepClone() ?? new JsonArray() };
            });
            // Rank up by one (up to max_chara_rank) for one of the item sent.
            Route("CharaRankUp", "chara/rankup", c =>
            {
                JsonObject chara = Chara(c);
                JsonObject item = UseItem(c.User, c.Str("item_id"), 1);
                int rank = In(chara["chara_rank"]) ?? 1, max = In(chara["max_chara_rank"]) ?? rank + 1;
                chara["chara_rank"] = Math.Min(rank + 1, max);
                return new JsonObject
                {
                    ["chara_id"] = chara["chara_id"]?.ToString(), ["chara_rank_before"] = rank, ["chara_rank_after"] = chara["chara_rank"]?.DeepClone(),
                    ["level"] = chara["level"]?.DeepClone(), ["max_level"] = chara["max_level"]?.DeepClone(), ["exp"] = chara["exp"]?.DeepClone(),
                    ["exp_table"] = chara["exp_table"]?.DeepClone() ?? new JsonArray(), ["item"] = new JsonArray(item),
                };
            });
            Route("CharaRevise", "chara/revise", c =>
            {
                JsonObject chara = Chara(c);
                var souls = chara["release_soul_id"] as JsonArray ?? (JsonArray)(chara["release_soul_id"] = new JsonArray());
                if (!souls.Any(s => s?.ToString() == c.Str("soul_id"))) souls.Add(c.Str("soul_id"));
                return new JsonObject { ["chara_id"] = chara["chara_id"]?.ToString(), ["soul_id"] = c.Str("soul_id"), ["item"] = new JsonArray() };
            });
            Route("ChangeChara", "chara/changechara", c =>
            {
                JsonObject chara = CharaOf(c.User, "chara_group_id", c.Str("chara_group_id")) ?? throw new ApiError("errors.chara.notfound");
                chara["chara_id"] = c.Str("chara_id");
                return new JsonObject { ["chara"] = new JsonArray(chara.DeepClone()) };
            });
            Route("GetIdList", "chara/getidlist", c => new JsonObject
            {
                ["chara_ids"] = new JsonArray(c.User.List("chara").Where(ch => ch?["chara_group_id"]?.ToString() == c.Str("chara_group_id")).Select(ch => (JsonNode)ch["chara_id"]?.ToString()).ToArray()),
            });
        }

        void AddBoxRoutes()
        {
            // Party: stored as sent, one per party_no.
            Route("PartyList", "party/list", c => new JsonObject { ["party"] = c.User.List("party").DeepClone() });
            Route("PartySetParty", "party/setparty", c =>
            {
                JsonArray parties = c.User.List("party");
                JsonObject party = parties.OfType<JsonObject>().FirstOrDefault(p => p["party_no"]?.ToString() == c.Str("party_no"));
                if (party == null) parties.Add(party = new JsonObject { ["party_no"] = c.Long("party_no"), ["default"] = parties.Count == 0 });
                foreach (var kv in c.Data) if (kv.Key != "party_no") party[kv.Key] = kv.Value?.DeepClone();
                return new JsonObject { ["party"] = parties.DeepClone() };
            });
            Route("SetDefault", "party/setdefault", c =>
            {
                foreach (JsonObject p in c.User.List("party").OfType<JsonObject>()) p["default"] = p["party_no"]?.ToString() == c.Str("party_no");
                return new JsonObject { ["party"] = c.User.List("party").DeepClone() };
            });

            // Present box: receiving grants the present and moves it to the history.
            Route("GetPresentList", "presentbox/list", c => new JsonObject { ["present"] = c.User.List("present").DeepClone(), ["present_cnt"] = c.User.List("present").Count });
            JsonObject Receive(Call c, IEnumerable<JsonObject> presents)
            {
                var got = new JsonArray();
                JsonObject before = Coins(c.User);
                foreach (JsonObject present in presents.ToList())
                {
                    Grant(c.User, present, c.Now);
                    c.User.List("present").Remove(present);
                    present["receive_dt"] = c.Now;
                    c.User.List("present_history").Add(present);
                    got.Add(present.DeepClone());
                }
                JsonObject reply = Coins(c.User);
                CoinsBefore(reply, before);
                reply["received"] = got;
                reply["reward_order"] = new JsonArray("received");
                reply["present_cnt"] = c.User.List("present").Count;
                reply["item"] = c.User.List("item").DeepClone();
                return reply;
            }
            Route("ReceivePresent", "presentbox/receive", c =>
            {
                var ids = c.Data["present_id"] is JsonArray a ? a.Select(i => i?.ToString()).ToList() : new List<string> { c.Str("present_id") };
                var presents = c.User.List("present").OfType<JsonObject>().Where(p => ids.Contains(p["present_id"]?.ToString())).ToList();
                if (presents.Count == 0) throw new ApiError("errors.present.notfound");
                return Receive(c, presents);
            });
            Route("GetReceiveHistoryList", "presentbox/histlist", c => new JsonObject { ["present"] = c.User.List("present_history").DeepClone() });

            // Item box.
            Route("ItemList", "itembox/list", c => new JsonObject { ["item"] = c.User.List("item").DeepClone() });
            // One quest key item adds its param to the quest key (act points).
            Route("ItemboxQuestkey", "itembox/questkey", c =>
            {
                JsonObject key = (JsonObject)P(c.User)["quest_key"];
                int param = In(Item(c.User, c.Str("item_id"))?["param"]) ?? 0;
                JsonObject item = UseItem(c.User, c.Str("item_id"), 1);
                int before = In(key["curr"]) ?? 0;
                key["curr"] = before + param;
                return new JsonObject { ["quest_key"] = key.DeepClone(), ["quest_key_before"] = before, ["item"] = item };
            });
        }

        /// <summary>Another player as the follow lists show them.</summary>
        JsonObject FollowEntry(User me, User other)
        {
            int relation = Relation(me, other);
            JsonObject p = P(other);
            JsonObject favorite = Favorite(other);
            return new JsonObject
            {
                ["user_id"] = other.Id, ["user_uqid"] = p["user_uqid"]?.DeepClone(), ["user_name"] = p["user_name"]?.DeepClone(), ["user_profile"] = p["user_profile"]?.DeepClone(),
                ["user_base"] = p["user_base"]?.DeepClone(), ["last_login_dt"] = p["last_login_dt"]?.DeepClone(), ["rank"] = p["rank"]?.DeepClone(),
                ["favorite_chara"] = favorite?.DeepClone(), ["relation"] = relation,
                ["block"] = Holds(me, "block", other.Id), ["friend"] = relation == 3,
            };
        }

        void AddFriendRoutes()
        {
            JsonObject Listed(Call c, IEnumerable<User> who) => new JsonObject
            {
                ["follow"] = new JsonArray(who.Select(u => (JsonNode)FollowEntry(c.User, u)).ToArray()),
                ["curr_follow_cnt"] = c.User.List("follow").Count, ["max_follow_cnt"] = P(c.User)["max_follow_cnt"]?.DeepClone(),
            };
            IEnumerable<User> Ids(JsonArray ids) => ids.Select(i => users.FirstOrDefault(u => u.Id == (In(i) ?? 0))).Where(u => u != null);
            User Target(Call c) { User u = Other(c.Long("user_id")); if (u == c.User) throw new ApiError("errors.follow.self"); return u; }
            Route("Search", "friend/search", c => Listed(c, users.Where(u => u != c.User && P(u)["user_uqid"]?.ToString() == c.Str("user_uqid"))));
            Route("Followlist", "friend/followlist", c => Listed(c, Ids(c.User.List("follow"))));
            Route("Followerlist", "friend/followerlist", c => Listed(c, users.Where(u => Holds(u, "follow", c.User.Id))));
            Route("Follow", "friend/follow", c =>
            {
                User other = Target(c);
                if (Holds(other, "block", c.User.Id)) throw new ApiError("errors.follow.blocked");
                int max = In(P(c.User)["max_follow_cnt"]) ?? 0;
                if (c.User.List("follow").Count >= max) throw new ApiError("errors.follow.limit");
                if (!Holds(c.User, "follow", other.Id)) c.User.List("follow").Add(other.Id);
                return Listed(c, new[] { other });
            });
            Route("Unfollow", "friend/unfollow", c =>
            {
                User other = Target(c);
                Unlist(c.User, "follow", other.Id);
                return Listed(c, new[] { other });
            });
            Route("Block", "friend/block", c =>
            {
                User other = Target(c);
                if (!Holds(c.User, "block", other.Id)) c.User.List("block").Add(other.Id);
                Unlist(c.User, "follow", other.Id);
                return Listed(c, new[] { other });
            });
            Route("Unblock", "friend/unblock", c =>
            {
                User other = Target(c);
                Unlist(c.User, "block", other.Id);
                return Listed(c, new[] { other });
            });
        }

        void AddContentRoutes()
        {
            JsonObject Empty(params string[] lists) => new JsonObject(lists.Select(l => new KeyValuePair<string, JsonNode>(l, new JsonArray())));
            void Listing(string name, string path, params string[] lists) => Route(name, path, c => Content(name, Empty(lists)));
            // A call that hands out only what the seed's content["name"] lists under its reward_order keys.
            void Action(string name, string path) => Route(name, path, c => Granted(c, Content(name, new JsonObject()), 1));

            // Quests.
            Route("QuestList", "quest/alllist", c => Content("QuestList", new JsonObject { ["main"] = new JsonObject(), ["event"] = new JsonObject() }));
            Route("QuestHelper", "quest/helper", c => new JsonObject
            {
                ["helper_list"] = new JsonArray(users.Where(u => u != c.User && !Holds(c.User, "block", u.Id) && u.List("chara").Count > 0)
                    .Select(u => { JsonObject e = FollowEntry(c.User, u); e["helper_token"] = u.Id + "-" + c.Now; e["helper_chara"] = e["favorite_chara"]?.DeepClone(); return (JsonNode)e; }).ToArray()),
            });
            Route("QuestStart", "quest/start", c =>
            {
                // The act points the quest costs (content QuestList's cost of its difficulty) are spent.
                long cost = (Content("QuestList", new JsonObject())["main"]?["part"] as JsonArray ?? new JsonArray()).SelectMany(p => p?["chapter"] as JsonArray ?? new JsonArray())
                    .SelectMany(ch => ch?["quest"] as JsonArray ?? new JsonArray()).Where(q => q?["quest_id"]?.ToString() == c.Str("quest_id"))
                    .SelectMany(q => q["dificality"] as JsonArray ?? new JsonArray()).Where(d => Ln(d?["dificality"]) == c.Long("dificality")).Select(d => Ln(d["cost"]) ?? 0).FirstOrDefault();
                if (cost > 0 && P(c.User)["quest_key"] is JsonObject key)
                {
                    if ((Ln(key["curr"]) ?? 0) < cost) throw new ApiError("errors.quest.questkey");
                    key["curr"] = (Ln(key["curr"]) ?? 0) - cost;
                }
                string questNo = "Q" + NextId(c.User, "quest_seq");
                c.User.D["quest_playing"] = new JsonObject { ["quest_no"] = questNo, ["quest_id"] = c.Str("quest_id"), ["dificality"] = c.Long("dificality") };
                JsonObject helper = users.FirstOrDefault(u => c.Str("helper_token").StartsWith(u.Id + "-")) is User h ? Copy(CharaOf(h, "chara_id", c.Str("helper_chara_id"))) : null;
                if (helper?["chara_rank"] != null) helper["rank"] = helper["chara_rank"].DeepClone();
                // No rarity is drawn: the quest runs at the first (1), as a quest's masters start there.
                return new JsonObject
                {
                    ["quest_no"] = questNo, ["rarity"] = 1, ["drop"] = new JsonArray(), ["helper_chara"] = helper,
                    ["quest_key"] = P(c.User)["quest_key"]?.DeepClone(), ["exp_boost"] = P(c.User)["exp_boost"]?.DeepClone(),
                };
            });
            // The result is recorded against the quest started (its quest_no); no reward or growth is computed: the seed's
            // content["QuestResult"][quest_id] (rewards handed out under its reward_order, rank, growth) is answered as it is.
            Route("QuestResult", "quest/register", c =>
            {
                if (!(c.User.D["quest_playing"] is JsonObject playing) || playing["quest_no"]?.ToString() != c.Str("quest_no")) throw new ApiError("errors.quest.notplaying");
                c.User.D.Remove("quest_playing");
                JsonObject profile = P(c.User);
                bool cleared = c.Str("result") == "clear" || c.Str("result") == "1" || c.Str("result") == "true";
                var clears = c.User.List("quest_clear");
                bool first = cleared && !clears.Any(q => q?.ToString() == playing["quest_id"]?.ToString());
                if (first) clears.Add(playing["quest_id"]?.ToString());
                JsonObject reply = Granted(c, Content("QuestResult", new JsonObject())[playing["quest_id"]?.ToString()] as JsonObject ?? new JsonObject(), 1);
                foreach (var kv in new Dictionary<string, JsonNode>
                {
                    ["first_clear"] = first, ["party"] = new JsonArray(), ["drop_reward"] = new JsonArray(), ["first_clear_reward"] = new JsonArray(), ["mission_reward"] = new JsonArray(),
                    ["event_point_reward"] = new JsonArray(), ["chara_story_open"] = new JsonArray(), ["drop_copper_coin"] = 0, ["drop_copper_coin_buff"] = 0,
                    ["rank_before"] = profile["rank"]?.DeepClone(), ["rank_after"] = profile["rank"]?.DeepClone(), ["exp"] = 0,
                    ["exp_before"] = profile["exp"]?.DeepClone(), ["exp_after"] = profile["exp"]?.DeepClone(), ["exp_table"] = profile["exp_table"]?.DeepClone(),
                    ["max_party_cnt_before"] = profile["max_party_cnt"]?.DeepClone(), ["max_party_cnt_after"] = profile["max_party_cnt"]?.DeepClone(),
                    ["max_salvage_cnt_before"] = profile["max_salvage_cnt"]?.DeepClone(), ["max_salvage_cnt_after"] = profile["max_salvage_cnt"]?.DeepClone(),
                    ["quest_key"] = profile["quest_key"]?.DeepClone(), ["exp_boost"] = profile["exp_boost"]?.DeepClone(), ["event_key"] = profile["event_key"]?.DeepClone(),
                    ["curr_follow_cnt"] = c.User.List("follow").Count, ["max_follow_cnt"] = profile["max_follow_cnt"]?.DeepClone(), ["next_quest_id"] = profile["next_quest_id"]?.DeepClone(),
                    ["clear_time"] = c.Data["clear_time"]?.DeepClone(), ["score"] = c.Data["score"]?.DeepClone(), ["max_combo"] = c.Data["max_combo"]?.DeepClone(),
                }) if (!reply.ContainsKey(kv.Key)) reply[kv.Key] = kv.Value;
                return reply;
            });
            Route("QuestEventRewardList", "quest/eventrewardlist", c => Content("QuestEventRewardList", new JsonObject { ["event_id"] = c.Str("event_id"), ["total_event_point"] = 0, ["point"] = new JsonArray() }));
            Route("QuestScenarioRead", "quest/scenarioread", c =>
            {
                if (!c.User.List("scenario_read").Any(s => s?.ToString() == c.Str("scenario_id"))) c.User.List("scenario_read").Add(c.Str("scenario_id"));
                return new JsonObject { ["chapter_id"] = c.Str("chapter_id"), ["scenario_id"] = c.Str("scenario_id") };
            });
            Listing("CleardScenarioQuestList", "quest/progress", "main", "event");
            // Where an item drops: content["DropList"][drop_id].
            Route("DropList", "drop/list", c => Content("DropList", new JsonObject())[c.Str("drop_id")]?.DeepClone() as JsonObject ?? Empty("quest", "request"));

            // Requests (expeditions).
            Listing("RequestCheck", "request/check", "request", "slot");
            Listing("RequestProposal", "request/proposal", "request");
            Listing("RequestList", "request/list", "request", "slot");
            foreach (var (name, path) in new[] { ("RequestStart", "request/start"), ("RequestPickup", "request/pickup"), ("RequestTimeReduction", "request/timereduction"), ("RequestAbort", "request/abort") })
                Action(name, path);

            // Gacha.
            Listing("GachaList", "gacha/list", "gacha_control");
            foreach (var (name, path) in new[] { ("GachaBoxCheck", "gacha/boxcheck"), ("GachaBoxReset", "gacha/boxreset") })
                Route(name, path, c => Content(name, new JsonObject { ["gacha_control_id"] = c.Str("gacha_control_id"), ["item"] = new JsonArray(), ["rarity"] = new JsonArray() }));
            Route("GachaSpin", "gacha/spin", c =>
            {
                // The prizes are the seed's content["GachaSpin"] lists (none computed); a currency that is an item is reported back.
                string currency = c.Str("currency");
                int have = In(P(c.User)[currency]) ?? 0;
                // The step's price (content GachaList; consume_item_info_1 for one draw or a box's draws, each, else _n) is paid
                // in the coin sent.
                JsonObject group = (Content("GachaList", new JsonObject())["gacha_control"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                    .FirstOrDefault(g => g["gacha_control_id"]?.ToString() == c.Str("gacha_control_id"));
                JsonObject step = (group?["gacha"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().FirstOrDefault(g => g["step_no"]?.ToString() == c.Str("step_no"));
                bool box = group?["gacha_type"]?.ToString() == "box";
                string info = step?[c.Data["is_one_spin"].IsTrue() || box ? "consume_item_info_1" : "consume_item_info_n"]?.ToString() ?? string.Empty;
                long price = info.Split(';').Select(i => i.Split(':')).Where(i => i.Length == 2 && i[0] == currency).Select(i => long.Parse(i[1])).FirstOrDefault() * (box ? c.Long("times") : 1);
                string coin = CoinOf(currency);
                JsonObject before = Coins(c.User);
                if (coin != null && (Ln(P(c.User)[coin]) ?? 0) < price) throw new ApiError("errors.gacha.notenough");
                if (coin != null) P(c.User)[coin] = (Ln(P(c.User)[coin]) ?? 0) - price;
                JsonObject reply = Granted(c, Content("GachaSpin", new JsonObject { ["gacha"] = new JsonArray(), ["bonus"] = new JsonArray(), ["reward_order"] = new JsonArray() }), 1);
                CoinsBefore(reply, before);
                reply["currency"] = currency;
                reply["currency_before"] = have; reply["currency_after"] = have;
                if (Item(c.User, currency) is JsonObject paid) reply["item"] = new JsonObject { ["item_id"] = currency, ["cnt_before"] = paid["cnt"]?.DeepClone(), ["cnt_after"] = paid["cnt"]?.DeepClone() };
                foreach (string k in new[] { "max_skl_accessory_cnt", "max_skl_accessory_cnt_limit", "max_equ_accessory_cnt", "max_equ_accessory_cnt_limit" }) reply[k] = P(c.User)[k]?.DeepClone();
                reply["curr_skl_accessory_cnt"] = Accessories(c.User, "skl");
                reply["curr_equ_accessory_cnt"] = Accessories(c.User, "equ");
                c.User.List("gacha_history").Add(new JsonObject { ["id"] = NextId(c.User, "gacha_seq"), ["regdt"] = c.Now, ["gacha_control_id"] = c.Str("gacha_control_id"), ["step_no"] = c.Long("step_no"), ["gacha_times"] = c.Long("times"), ["prize_list"] = new JsonArray() });
                return reply;
            });
            Route("GachaHistory", "gacha/history", c => new JsonObject
            {
                ["total_count"] = c.User.List("gacha_history").Count,
                ["gacha_history"] = new JsonArray(c.User.List("gacha_history").Reverse().Skip((int)Math.Max(0, c.Long("page") - 1) * 10).Take(10).Select(h => h.DeepClone()).ToArray()),
            });

            // Exchange, missions, achievements, shops.
            // The goods' term_times count the player's exchanges on from the content's.
            Route("ExchangerList", "exchange/list", c =>
            {
                JsonObject list = Content("ExchangerList", Empty("goods"));
                foreach (JsonObject g in (list["goods"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                    g["term_times"] = (g["term_times"]?.GetValue<long>() ?? 0) + ((c.User.D["exchanged"] as JsonObject)?[g["exchange_id"]?.ToString() ?? string.Empty]?.GetValue<long>() ?? 0);
                return list;
            });
            // The goods' materials (content ExchangerList consume_item_info, "I:id:n" each) x num are spent; the rewards are the
            // seed's content["ExchangerExecute"] lists.
            Route("ExchangerExecute", "exchange/execute", c =>
            {
                JsonObject goods = (Content("ExchangerList", new JsonObject())["goods"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                    .FirstOrDefault(g => g["exchange_id"]?.ToString() == c.Str("exchange_id")) ?? throw new ApiError("errors.exchange.notfound");
                int num = (int)Math.Max(1, c.Long("num"));
                var spent = new JsonArray((goods["consume_item_info"]?.ToString() ?? string.Empty).Split(';').Select(m => m.Split(':')).Where(m => m.Length == 3)
                    .Select(m => (JsonNode)UseItem(c.User, m[1], int.Parse(m[2]) * num)).ToArray());
                JsonObject reply = Granted(c, Content("ExchangerExecute", new JsonObject()), 1);
                reply["item"] = spent;
                var exchanged = c.User.D["exchanged"] as JsonObject ?? (JsonObject)(c.User.D["exchanged"] = new JsonObject());
                exchanged[c.Str("exchange_id")] = (exchanged[c.Str("exchange_id")]?.GetValue<long>() ?? 0) + num;
                return reply;
            });
            Listing("DailyMissionList", "dailymission/list", "daily_mission");
            Action("DailyMissionReceive", "dailymission/receive");
            Action("DailyMissionReceiveAll", "dailymission/receiveall");
            Listing("AchievementList", "achievement/list", "achievements");
            Listing("EventAchievementList", "achievement/eventlist", "event_achievement_list");
            Action("AchievementReceive", "achievement/receive");
            Action("AchievementReceiveAll", "achievement/receiveall");
            Listing("ShopList", "shop/list", "shop");
            // The goods of content ShopList: price[currency] x num is paid, the goods' rewards x num are granted.
            Route("ShopBuy", "shop/buy", c =>
            {
                JsonObject goods = (Content("ShopList", new JsonObject())["shop"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                    .FirstOrDefault(g => g["goods_id"]?.ToString() == c.Str("goods_id")) ?? throw new ApiError("errors.shop.notfound");
                int num = (int)Math.Max(1, c.Long("num"));
                string coin = CoinOf(c.Str("currency")) ?? throw new ApiError("errors.shop.currency");
                long price = (Ln(goods["price"]?[c.Str("currency")]) ?? 0) * num, have = Ln(P(c.User)[coin]) ?? 0;
                if (have < price) throw new ApiError("errors.shop.notenough");
                JsonObject before = Coins(c.User);
                P(c.User)[coin] = have - price;
                JsonObject reply = Granted(c, goods, num);
                CoinsBefore(reply, before);
                return reply;
            });
            Listing("GoldShopList", "goldshop/list", "goldshop");
            foreach (var (name, path) in new[] { ("GoldShopContinueGame", "goldshop/continuegame"), ("GoldShopExpBoost", "goldshop/expboost") })
                // The content GoldShopList entry of the path's category (none: free): its gold_coin (G) or silver_coin (S) is paid; a boost
                // adds its apply_num.
                Route(name, path, c =>
                {
                    string category = path.Substring("goldshop/".Length), coin = c.Str("currency") == "G" ? "gold_coin" : "silver_coin";
                    JsonObject goods = (Content("GoldShopList", new JsonObject())["goldshop"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()
                        .FirstOrDefault(g => g["category"]?.ToString() == category) ?? new JsonObject();
                    long price = Ln(goods[coin]) ?? 0, have = Ln(P(c.User)[coin]) ?? 0;
                    if (have < price) throw new ApiError("errors.goldshop.notenough");
                    JsonObject before = Coins(c.User);
                    P(c.User)[coin] = have - price;
                    JsonObject reply = Granted(c, Content(name, new JsonObject()), 1);
                    CoinsBefore(reply, before);
                    string mandate = category == "expboost" ? "exp_boost" : null;
                    if (mandate != null && P(c.User)[mandate] is JsonObject m) { m["curr"] = (In(m["curr"]) ?? 0) + (In(goods["apply_num"]) ?? 0); reply[mandate] = m.DeepClone(); }
                    return reply;
                });
            // Billing answers unpaid: a sync finds no purchase to grant.
            Route("PurchaseSync", "purchase/sync", c => { JsonObject reply = Coins(c.User); reply["purchased"] = new JsonArray(); return reply; });
        }
    }
}
