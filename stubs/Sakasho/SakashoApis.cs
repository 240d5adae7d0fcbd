// Stand-in for the Sakasho platform SDK: the API classes the game calls. Sign-in, billing, push,
// SNS linkage and the support site are not rebuilt. The player made here lives in this process;
// its tokens are GUIDs made on this machine. Payment answers unpaid: only a test may set PaidForTest.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace SakashoAPI
{
	/// <summary>The player this machine holds, as the SDK keeps it on the device.</summary>
	internal static class SakashoPlayer
	{
		internal static int PlayerId;
		internal static string Token;
		internal static string Passphrase;
		internal static readonly Dictionary<string, JsonElement> Data = new Dictionary<string, JsonElement>();
		internal static readonly List<Dictionary<string, object>> Payments = new List<Dictionary<string, object>>();

		internal static bool Created { get { return PlayerId != 0; } }

		internal static void Create(int playerId)
		{
			PlayerId = playerId;
			Token = Guid.NewGuid().ToString("N");
			Data.Clear();
		}

		internal static string NewToken() { return Guid.NewGuid().ToString("N"); }

		internal static Dictionary<string, object> Sections(string[] sections)
		{
			var result = new Dictionary<string, object>();
			foreach (string s in sections)
			{
				JsonElement value;
				if (Data.TryGetValue(s, out value)) result[s] = value;
			}
			return result;
		}
	}

	internal static class SakashoErrors
	{
		internal const int NoPlayer = 401;
		internal const string Unauthorized = "UNAUTHORIZED";
		internal const string NotSupported = "NOT_SUPPORTED";
	}

	public static class SakashoAsset
	{
		public static SakashoAPICallContext GetBaseUrl(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "base_url", "http://127.0.0.1/sakasho/assets/" } });
		}
	}

	public static class SakashoUserToken
	{
		public static SakashoAPICallContext GetPlayerStatus(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "is_created", SakashoPlayer.Created ? 1 : 0 }, { "player_id", SakashoPlayer.PlayerId } });
		}

		public static SakashoAPICallContext CreatePlayer(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			if (SakashoPlayer.Created) return SakashoPump.Fail(ng, 409, "PLAYER_ALREADY_EXISTS");
			SakashoPlayer.Create(new Random().Next(1, int.MaxValue));
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "player_id", SakashoPlayer.PlayerId } });
		}

		public static SakashoAPICallContext CreatePlayerFromPassphraseWithPlayerId(int originalPlayerId, string passphrase, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			// Only a passphrase issued on this machine for that player can take it over.
			if (SakashoPlayer.Passphrase == null || originalPlayerId != SakashoPlayer.PlayerId || passphrase != SakashoPlayer.Passphrase)
				return SakashoPump.Fail(ng, 404, "PASSPHRASE_NOT_FOUND");
			SakashoPlayer.Token = SakashoPlayer.NewToken();
			SakashoPlayer.Passphrase = null;
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "player_id", SakashoPlayer.PlayerId } });
		}

		public static SakashoAPICallContext CreatePlayerFromTwitter(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Fail(ng, 0, SakashoErrors.NotSupported);
		}

		public static SakashoAPICallContext CreatePlayerFromLine(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Fail(ng, 0, SakashoErrors.NotSupported);
		}
	}

	public static class SakashoGameServerLinkage
	{
		public static SakashoAPICallContext GetLinkagePlayerToken(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			if (!SakashoPlayer.Created) return SakashoPump.Fail(ng, SakashoErrors.NoPlayer, SakashoErrors.Unauthorized);
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "sakasho_player_game_linkage_token", SakashoPlayer.Token } });
		}
	}

	public class SakashoProductCriteria
	{
		public SakashoProductCriteria(int type) { }
	}

	public static class SakashoPayment
	{
		/// <summary>Set only by a test's own call; nothing in the program sets it, so a purchase fails.</summary>
		public static bool PaidForTest;

		public static SakashoAPICallContext GetProducts(SakashoProductCriteria criteria, int page, int ipp, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			// No app store is reached from here, so it lists no products.
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "products", new List<object>() } });
		}

		public static SakashoAPICallContext Purchase(int productId, int quantity, int type, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			if (!PaidForTest) return SakashoPump.Fail(ng, 400, "PAYMENT_CANCELED");
			var payment = new Dictionary<string, object> { { "product_id", productId }, { "quantity", quantity }, { "state", "SUCCESS" } };
			SakashoPlayer.Payments.Insert(0, payment);
			return SakashoPump.Ok(ok, payment);
		}

		public static SakashoAPICallContext GetPurchasingStatus(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "aborted_transaction_exists", false }, { "recoverable_products", new List<object>() } });
		}

		public static SakashoAPICallContext Recover(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "success", new List<object>() } });
		}

		public static SakashoAPICallContext GetPayments(string cursor, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "payments", new List<Dictionary<string, object>>(SakashoPlayer.Payments) } });
		}
	}

	public static class SakashoBirthday
	{
		public static SakashoAPICallContext SetBirthday(int year, int month, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object>());
		}
	}

	public static class SakashoSupportSite
	{
		private static SakashoAPICallContext Url(string page, SakashoSuccessCallback ok)
		{
			string url = "http://127.0.0.1/sakasho/support/" + page + "?token=" + (SakashoPlayer.Token ?? string.Empty);
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "url_with_token", url } });
		}

		public static SakashoAPICallContext GetCommonTemplateURL(string keyName, SakashoSuccessCallback ok, SakashoErrorCallback ng) { return Url("common/" + Uri.EscapeDataString(keyName), ok); }
		public static SakashoAPICallContext GetOriginalTemplateURL(string keyName, SakashoSuccessCallback ok, SakashoErrorCallback ng) { return Url("original/" + Uri.EscapeDataString(keyName), ok); }
		public static SakashoAPICallContext GetInformationTopURL(SakashoSuccessCallback ok, SakashoErrorCallback ng) { return Url("information", ok); }
		public static SakashoAPICallContext GetInquiryURL(SakashoSuccessCallback ok, SakashoErrorCallback ng) { return Url("inquiry", ok); }
		public static SakashoAPICallContext GetOpinionURL(SakashoSuccessCallback ok, SakashoErrorCallback ng) { return Url("opinion", ok); }
	}

	public static class SakashoPushNotification
	{
		// This machine has no push service, so no device token is ever ready.
		public static SakashoAPICallContext AcceptPushNotifications(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Fail(ng, 0, "DEVICE_TOKEN_NOT_READY");
		}

		public static SakashoAPICallContext BlockPushNotifications(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object>());
		}
	}

	public static class SakashoNgWords
	{
		public static SakashoAPICallContext Validate(Dictionary<string, string> checkList, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			// The NG word list lives on the service; none is held here, so every entry passes.
			var results = new Dictionary<string, object>();
			foreach (var pair in checkList) results[pair.Key] = true;
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "results", results } });
		}
	}

	public static class SakashoPlayerData
	{
		public static SakashoAPICallContext LoadPlayerData(string[] sections, bool withToken, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			if (!SakashoPlayer.Created) return SakashoPump.Fail(ng, SakashoErrors.NoPlayer, SakashoErrors.Unauthorized);
			var body = new Dictionary<string, object> { { "player", SakashoPlayer.Sections(sections) } };
			if (withToken) body["cdrf_token"] = SakashoPlayer.NewToken();
			return SakashoPump.Ok(ok, body);
		}

		public static SakashoAPICallContext SavePlayerData(string[] sections, string json, bool withToken, string condition, string cdrfToken, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			if (!SakashoPlayer.Created) return SakashoPump.Fail(ng, SakashoErrors.NoPlayer, SakashoErrors.Unauthorized);
			var data = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json);
			foreach (string s in sections)
			{
				JsonElement value;
				if (data.TryGetValue(s, out value)) SakashoPlayer.Data[s] = value.Clone();
			}
			return SakashoPump.Ok(ok, new Dictionary<string, object>());
		}

		public static SakashoAPICallContext GetPlayerData(int[] playerIds, string[] sections, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			// Only this machine's player has data here; other players come back empty.
			var players = new List<object>();
			foreach (int id in playerIds)
			{
				object data = id == SakashoPlayer.PlayerId && SakashoPlayer.Created ? SakashoPlayer.Sections(sections) : new Dictionary<string, object>();
				players.Add(new Dictionary<string, object> { { "player_id", id }, { "player_data", data } });
			}
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "players", players } });
		}
	}

	public static class SakashoInquiry
	{
		public static SakashoAPICallContext GetInquiryResponsesNumber(string status, SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			// No inquiry was ever sent from here, so there are no replies.
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "num_replies", 0 } });
		}
	}

	public static class SakashoPassphrase
	{
		public static SakashoAPICallContext GetPassphrase(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			if (!SakashoPlayer.Created) return SakashoPump.Fail(ng, SakashoErrors.NoPlayer, SakashoErrors.Unauthorized);
			SakashoPlayer.Passphrase = Guid.NewGuid().ToString("N").Substring(0, 12);
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "player_id", SakashoPlayer.PlayerId }, { "passphrase", SakashoPlayer.Passphrase } });
		}
	}

	/// <summary>Twitter sign-in is not reachable from here: never linked, linking fails.</summary>
	public static class SakashoTwitter
	{
		public static SakashoAPICallContext GetTwitterLinkageStatus(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "twitter_linkage", false } });
		}
		public static SakashoAPICallContext LinkWithTwitter(bool force, SakashoSuccessCallback ok, SakashoErrorCallback ng) { return SakashoPump.Fail(ng, 0, SakashoErrors.NotSupported); }
		public static SakashoAPICallContext UnlinkTwitter(SakashoSuccessCallback ok, SakashoErrorCallback ng) { return SakashoPump.Fail(ng, 404, "NOT_LINKED"); }
		public static void CallLinkWithTwitterAfterOAuth() { }
		public static void CallCreatePlayerFromTwitterAfterOAuth() { }
		public static void ClearCallback() { }
	}

	/// <summary>LINE sign-in is not reachable from here: never linked, linking fails.</summary>
	public static class SakashoLine
	{
		public static SakashoAPICallContext GetLineLinkageStatus(SakashoSuccessCallback ok, SakashoErrorCallback ng)
		{
			return SakashoPump.Ok(ok, new Dictionary<string, object> { { "line_linkage", false } });
		}
		public static SakashoAPICallContext LinkWithLine(bool force, SakashoSuccessCallback ok, SakashoErrorCallback ng) { return SakashoPump.Fail(ng, 0, SakashoErrors.NotSupported); }
		public static SakashoAPICallContext UnlinkLine(SakashoSuccessCallback ok, SakashoErrorCallback ng) { return SakashoPump.Fail(ng, 404, "NOT_LINKED"); }
		public static void CallLinkWithLineAfterOAuth() { }
		public static void CallCreatePlayerFromLineAfterOAuth() { }
		public static void ClearCallback() { }
	}
}
