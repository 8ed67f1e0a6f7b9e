// Stand-in for the GameSparks SDK's responses (GameSparks.Api.Responses): typed views on the server's answer.
using System.Collections.Generic;
using System.Linq;
using GameSparks.Core;

namespace GameSparks.Api.Responses
{
	public class LogEventResponse : GSTypedResponse
	{
		public LogEventResponse(GSData data) : base(data) { }
	}

	public class LogChallengeEventResponse : GSTypedResponse
	{
		public LogChallengeEventResponse(GSData data) : base(data) { }
	}

	public class ChangeUserDetailsResponse : GSTypedResponse
	{
		public ChangeUserDetailsResponse(GSData data) : base(data) { }
	}

	public class BuyVirtualGoodResponse : GSTypedResponse
	{
		public BuyVirtualGoodResponse(GSData data) : base(data) { }
	}

	public class SocialDisconnectResponse : GSTypedResponse
	{
		public SocialDisconnectResponse(GSData data) : base(data) { }
	}

	/// <summary>
	/// Only UserId and NewPlayer are read in this stub; the SDK's response also carries AuthToken
	/// and DisplayName.
	/// </summary>
	public class AuthenticationResponse : GSTypedResponse
	{
		public AuthenticationResponse(GSData data) : base(data) { }
		public string UserId => response.GetString("userId");
		public bool? NewPlayer => response.GetBoolean("newPlayer");
	}

	public class AccountDetailsResponse : GSTypedResponse
	{
		public AccountDetailsResponse(GSData data) : base(data) { }
		public string UserId => response.GetString("userId");
		public string DisplayName => response.GetString("displayName");
		public long? Currency1 => response.GetNumber("currency1");
		public GSData VirtualGoods => response.GetGSData("virtualGoods");
		public GSData ExternalIds => response.GetGSData("externalIds");
	}

	public class LeaderboardDataResponse : GSTypedResponse
	{
		public LeaderboardDataResponse(GSData data) : base(data) { }
		public IEnumerable<_LeaderboardData> Data => (response.Get("data") as List<GSData> ?? new List<GSData>()).Select(row => new _LeaderboardData(row));

		public class _LeaderboardData : GSTypedResponse
		{
			public _LeaderboardData(GSData data) : base(data) { }
			public string UserId => response.GetString("userId");
			public string UserName => response.GetString("userName");
			public long? Rank => response.GetNumber("rank");
			public long? GetNumberValue(string name) => response.GetNumber(name);
		}
	}
}
