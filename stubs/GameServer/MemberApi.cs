// Stand-in for the game's API server: sign-in (auth/*), the player's data (member/*), the home data and the login bonus.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class StandInServer
    {
        static readonly string[] ListKeys = { "chara", "item", "accessory", "party", "present", "present_history", "follow", "block", "news" };

        /// <summary>A new player: zero holdings, no name, tutorial not started; the seed's "new_user" adds to it.</summary>
        JsonObject NewUserData(User user)
        {
            JsonObject Mandate() => new JsonObject { ["curr"] = 0, ["max"] = 0, ["recovery_speed"] = 0, ["first_recovery_time"] = 0 };
            var profile = new JsonObject
            {
                ["user_id"] = user.Id, ["user_uqid"] = (100000000000 + user.Id).ToString(), ["user_name"] = string.Empty,
                ["user_profile"] = string.Empty, ["user_base"] = string.Empty, ["last_play_time"] = 0, ["last_login_dt"] = 0,
                ["rank"] = 1, ["max_rank"] = 1, ["exp"] = 0, ["exp_table"] = new JsonArray(0, 0), ["gold_coin"] = 0,
                ["silver_coin"] = 0, ["copper_coin"] = 0, ["soul"] = 0, ["max_party_cnt"] = 1, ["max_skl_accessory_cnt"] = 0,
                ["max_skl_accessory_cnt_limit"] = 0, ["max_equ_accessory_cnt"] = 0, ["max_equ_accessory_cnt_limit"] = 0,
                ["max_follow_cnt"] = 0, ["max_salvage_cnt"] = 0, ["exp_boost"] = Mandate(), ["quest_key"] = Mandate(),
                ["event_key"] = Mandate(), ["tutorial_progress"] = new JsonObject(), ["play_time_sec"] = 0, ["next_quest_id"] = string.Empty,
            };
            var data = new JsonObject { ["profile"] = profile, ["favorite_chara_id"] = string.Empty, ["login_days"] = 0, ["record"] = new JsonObject() };
            Merge(data, Seed["new_user"] as JsonObject);
            return data;
        }

        /// <summary>Lays seed data over a player's data: profile fields one by one, lists and the rest whole.</summary>
        static void Merge(JsonObject data, JsonObject seed)
        {
            foreach (var kv in seed ?? new JsonObject())
            {
                if (kv.Key == "profile" && kv.Value is JsonObject p) foreach (var f in p) ((JsonObject)data["profile"])[f.Key] = f.Value?.DeepClone();
                else data[kv.Key] = kv.Value?.DeepClone();
            }
            foreach (string key in ListKeys) if (!(data[key] is JsonArray)) data[key] = new JsonArray();
            foreach (JsonObject chara in ((JsonArray)data["chara"]).OfType<JsonObject>())
            {
                chara["get_time"] ??= DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                // A character wears its own costume until one is set.
                chara["costume_id"] ??= chara["chara_id"]?.ToString();
            }
        }

        static JsonObject P(User user) => (JsonObject)user.D["profile"];

        static JsonObject Copy(JsonNode node) => node?.DeepClone() as JsonObject ?? new JsonObject();

        User Other(long userId) => users.FirstOrDefault(u => u.Id == userId) ?? throw new ApiError("errors.member.notfound");

        static JsonObject CharaOf(User user, string key, string id) =>
            user.List("chara").OfType<JsonObject>().FirstOrDefault(c => c[key]?.ToString() == id);

        /// <summary>The player's favourite chara, else the first one held.</summary>
        static JsonObject Favorite(User user) => CharaOf(user, "chara_id", user.D["favorite_chara_id"]?.ToString()) ?? user.List("chara").FirstOrDefault() as JsonObject;

        /// <summary>Whether the player's follow or block list holds that user id.</summary>
        static bool Holds(User user, string key, int id) => user.List(key).Any(f => (In(f) ?? 0) == id);

        static void Unlist(User user, string key, int id)
        {
            foreach (var f in user.List(key).Where(f => (In(f) ?? 0) == id).ToList()) user.List(key).Remove(f);
        }

        /// <summary>1: me following other, 2: other following me, 3: both, 0: neither.</summary>
        static int Relation(User me, User other)
        {
            bool follows = Holds(me, "follow", other.Id), followed = Holds(other, "follow", me.Id);
            return follows && followed ? 3 : follows ? 1 : followed ? 2 : 0;
        }

        static int UnreadNews(User user) => user.List("news").Count(n => n?["read"].IsTrue() == false);

        static int Accessories(User user, string type) => user.List("accessory").Count(a => a?["type"]?.ToString() == type);

        /// <summary>The player's profile as GetUserData and GetFriendData send it: stored fields plus the counts of the lists.</summary>
        JsonObject Profile(User user)
        {
            JsonObject reply = Copy(P(user));
            reply["curr_chara_cnt"] = user.List("chara").Count;
            reply["curr_skl_accessory_cnt"] = Accessories(user, "skl");
            reply["curr_equ_accessory_cnt"] = Accessories(user, "equ");
            reply["curr_accessory_cnt"] = user.List("accessory").Count;
            reply["max_accessory_cnt"] = (In(P(user)["max_skl_accessory_cnt"]) ?? 0) + (In(P(user)["max_equ_accessory_cnt"]) ?? 0);
            reply["curr_follow_cnt"] = user.List("follow").Count;
            reply["curr_follower_cnt"] = users.Count(u => Holds(u, "follow", user.Id));
            reply["present_cnt"] = user.List("present").Count;
            reply["news_cnt"] = UnreadNews(user);
            reply["item"] = user.List("item").DeepClone();
            JsonObject favorite = Favorite(user);
            if (favorite != null) reply["favorite_chara"] = favorite.DeepClone();
            return reply;
        }

        static long NextId(User user, string key)
        {
            long id = (Ln(user.D[key]) ?? 0) + 1;
            user.D[key] = id;
            return id;
        }

        static string GameDay(long unixMs) => DateTimeOffset.FromUnixTimeMilliseconds(unixMs).AddHours(8).ToString("yyyy-MM-dd");

        JsonObject SetProfileField(Call c, string key)
        {
            P(c.User)[key] = c.Str(key);
            return new JsonObject { [key] = c.Str(key) };
        }

        /// <summary>Puts rewards into the present box; returns them as sent (each marked "present").</summary>
        static JsonArray ToPresentBox(User user, JsonArray rewards, string reason, long now)
        {
            var sent = new JsonArray();
            foreach (JsonObject reward in rewards.OfType<JsonObject>())
            {
                JsonObject present = Copy(reward);
                present["present"] = true;
                sent.Add(present.DeepClone());
                present["present_id"] = NextId(user, "present_seq");
                present["reason"] = reason;
                present["regdt"] = now;
                user.List("present").Add(present);
            }
            return sent;
        }

        void AddMemberRoutes()
        {
            // A platform account (user_id, the sign-in SDK's) that signed in before gets its player back.
            Route("CreateUUID", "auth/uuid", c =>
            {
                long account = c.Long("user_id");
                User user = users.FirstOrDefault(u => account != 0 && u.Account == account) ?? NewUser();
                user.Account = account;
                user.SakashoToken = c.Str("sakasho_player_token");
                OpenSession(user, c.Now);
                return AuthReply(user, true);
            });
            Route("CreateSession", "auth/session", c =>
            {
                User user = users.FirstOrDefault(u => u.Uuid == c.Str("uuid"));
                if (user == null || Md5(user.Uuid + user.Salt) != c.Str("cs")) throw new ApiError("errors.createsession.invaliduuid");
                OpenSession(user, c.Now);
                return AuthReply(user, false);
            });
            Route("UpdateSakashoToken", "auth/updatesakashotoken", c =>
            {
                c.User.SakashoToken = c.Str("sakasho_player_token");
                return new JsonObject();
            });
            // A new device signs in as the player holding the token: it gets a new uuid and salt.
            Route("ActivateDevice", "auth/activatedevice", c =>
            {
                string token = c.Str("sakasho_token");
                User user = users.FirstOrDefault(u => !string.IsNullOrEmpty(token) && u.SakashoToken == token) ?? throw new ApiError("errors.createsession.invaliduuid");
                user.Uuid = Guid.NewGuid().ToString("N");
                user.Salt = Guid.NewGuid().ToString("N").Substring(0, 16);
                OpenSession(user, c.Now);
                return AuthReply(user, true);
            });
            Route("GetStaticData", "common/getstaticdata", c => (JsonObject)FromSeed("static_data", new JsonObject
            {
                ["apple_flag"] = false, ["review_server_subdomain"] = string.Empty, ["is_show_review"] = false, ["store_url"] = string.Empty,
                ["is_obt_progress"] = false, ["is_show_opening_movie"] = false, ["opening_movie_file_name"] = string.Empty,
                ["campaign_shop_banner_url"] = string.Empty, ["campaign_shop_banner_fileName"] = string.Empty, ["is_force_delete_assetbundles"] = false,
            }));
            Route("GetUserData", "member/getuserdata", c => Profile(c.User));
            Route("GetFriendData", "member/getfrienddata", c =>
            {
                User other = Other(c.Long("user_id"));
                JsonObject reply = Profile(other);
                reply["relation"] = Relation(c.User, other);
                reply["block"] = Holds(c.User, "block", other.Id);
                return reply;
            });
            Route("Record", "member/record", c =>
            {
                User user = c.Data.ContainsKey("user_id") ? Other(c.Long("user_id")) : c.User;
                JsonObject reply = Copy(user.D["record"]);
                reply["play_days"] = (In(user.D["login_days"]) ?? 0);
                reply["chara_cnt"] = user.List("chara").Count;
                reply["chara_total_level"] = user.List("chara").Sum(ch => In(ch?["level"]) ?? 0);
                reply["chara_total_trust_level"] = user.List("chara").Sum(ch => In(ch?["trust_level"]) ?? 0);
                reply["skill_total_num"] = Accessories(user, "skl");
                reply["equip_total_num"] = Accessories(user, "equ");
                return reply;
            });
            Route("SetName", "member/setname", c =>
            {
                string name = c.Str("user_name").Trim();
                if (name.Length == 0) throw new ApiError("errors.member.illegal_name");
                if (users.Any(u => u != c.User && P(u)["user_name"]?.ToString() == name)) throw new ApiError("errors.member.duplicate_name");
                P(c.User)["user_name"] = name;
                return new JsonObject { ["user_name"] = name };
            });
            Route("SetBase", "member/setbase", c => SetProfileField(c, "user_base"));
            Route("SetProfile", "member/setprofile", c => SetProfileField(c, "user_profile"));
            Route("TutorialProgress", "member/tutorialprogress", c =>
            {
                string category = c.Long("tutorial_category").ToString();
                int status = (int)c.Long("tutorial_status");
                ((JsonObject)P(c.User)["tutorial_progress"])[category] = status;
                return new JsonObject { ["tutorial_category"] = int.Parse(category), ["tutorial_status"] = status };
            });
            // The seed's "tutorial_skip_reward" (a reward list) goes to the present box.
            Route("GetTutorialSkipReward", "member/gettutorialskipreward", c => new JsonObject
            {
                ["reward_order"] = new JsonArray("tutorial"),
                ["tutorial"] = ToPresentBox(c.User, (JsonArray)FromSeed("tutorial_skip_reward", new JsonArray()), "tutorial", c.Now),
            });
            // The client does not read the reply, and nothing else reads a link: nothing is kept.
            Route("SNSLink", "member/snslink", c => new JsonObject());
            // Once a game day (UTC+8): the next day of the seed's login_bonus_sheet goes to the present box. Again the same day: {}.
            Route("DailyLogin", "member/dailylogin", c =>
            {
                JsonObject profile = P(c.User);
                if ((Ln(profile["last_login_dt"]) ?? 0) != 0 && GameDay((Ln(profile["last_login_dt"]) ?? 0)) == GameDay(c.Now)) return new JsonObject();
                profile["last_login_dt"] = c.Now;
                int days = (In(c.User.D["login_days"]) ?? 0) + 1;
                c.User.D["login_days"] = days;
                JsonObject reply = Coins(c.User);
                foreach (string got in new[] { "chara_got", "accessory_got", "item_got" }) reply[got] = new JsonArray();
                if (Seed["login_bonus_sheet"] is JsonObject sheet)
                {
                    string progress = "day" + ((days - 1) % 7 + 1);
                    JsonObject sent = Copy(sheet);
                    sent["progress"] = progress;
                    reply["login_bonus_sheet"] = sent;
                    reply["login_bonus_reward"] = ToPresentBox(c.User, sheet[progress] as JsonArray ?? new JsonArray(), "login_bonus", c.Now);
                    ((JsonArray)reply["reward_order"]).Add("login_bonus_reward");
                }
                if (Seed["next_login_bonus_sheet"] is JsonObject next) reply["next_login_bonus_sheet"] = Copy(next);
                return reply;
            });
            Route("Mypage", "home", c =>
            {
                var read = c.User.List("scenario_read").Select(s => s?.ToString()).ToHashSet();
                var unread = new JsonArray(((JsonArray)FromSeed("event_scenario_unread_list", new JsonArray()))
                    .Where(e => !read.Contains(e?["opening_scenario_id"]?.ToString())).Select(e => e.DeepClone()).ToArray());
                return new JsonObject
                {
                    ["news_cnt"] = UnreadNews(c.User),
                    ["present_cnt"] = c.User.List("present").Count,
                    ["achievement_not_receive_cnt"] = c.User.List("achievement").Count(a => a?["status"]?.ToString() == "attained"),
                    ["daily_mission_attained_cnt"] = c.User.List("daily_mission").Count(a => a?["status"]?.ToString() == "attained"),
                    ["marquees"] = FromSeed("marquees", new JsonArray()),
                    ["banners"] = FromSeed("banners", new JsonArray()),
                    ["event_scenario_unread_list"] = unread,
                };
            });
        }
    }
}
