// Stand-in for the GameSparks SDK's own requests (GameSparks.Api.Requests), in the pattern of the generated ones in src/GameSparks/Api/Requests/GameSparksUnity.cs.
namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Responses;
	
	public class LeaderboardDataRequest : GSTypedRequest<LeaderboardDataRequest, LeaderboardDataResponse>
	{
		public LeaderboardDataRequest() : base("LeaderboardDataRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LeaderboardDataResponse(response);
		}
		public LeaderboardDataRequest SetLeaderboardShortCode(string leaderboardShortCode)
		{
			request.AddString("leaderboardShortCode", leaderboardShortCode);
			return this;
		}
		public LeaderboardDataRequest SetEntryCount(long entryCount)
		{
			request.AddNumber("entryCount", entryCount);
			return this;
		}
	}
	
	public class AccountDetailsRequest : GSTypedRequest<AccountDetailsRequest, AccountDetailsResponse>
	{
		public AccountDetailsRequest() : base("AccountDetailsRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AccountDetailsResponse(response);
		}
	}
	
	/// <summary>
	/// This stub has no setters for the device ID or OS, which the SDK's request carries.
	/// </summary>
	public class DeviceAuthenticationRequest : GSTypedRequest<DeviceAuthenticationRequest, AuthenticationResponse>
	{
		public DeviceAuthenticationRequest() : base("DeviceAuthenticationRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AuthenticationResponse(response);
		}
	}
	
	public class FacebookConnectRequest : GSTypedRequest<FacebookConnectRequest, AuthenticationResponse>
	{
		public FacebookConnectRequest() : base("FacebookConnectRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new AuthenticationResponse(response);
		}
		public FacebookConnectRequest SetAccessToken(string accessToken)
		{
			request.AddString("accessToken", accessToken);
			return this;
		}
		public FacebookConnectRequest SetSwitchIfPossible(bool switchIfPossible)
		{
			request.AddBoolean("switchIfPossible", switchIfPossible);
			return this;
		}
		public FacebookConnectRequest SetSyncDisplayName(bool syncDisplayName)
		{
			request.AddBoolean("syncDisplayName", syncDisplayName);
			return this;
		}
	}
	
	public class ChangeUserDetailsRequest : GSTypedRequest<ChangeUserDetailsRequest, ChangeUserDetailsResponse>
	{
		public ChangeUserDetailsRequest() : base("ChangeUserDetailsRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new ChangeUserDetailsResponse(response);
		}
		public ChangeUserDetailsRequest SetDisplayName(string displayName)
		{
			request.AddString("displayName", displayName);
			return this;
		}
		public ChangeUserDetailsRequest SetUserName(string userName)
		{
			request.AddString("userName", userName);
			return this;
		}
		public ChangeUserDetailsRequest SetNewPassword(string newPassword)
		{
			request.AddString("newPassword", newPassword);
			return this;
		}
	}
	
	public class BuyVirtualGoodsRequest : GSTypedRequest<BuyVirtualGoodsRequest, BuyVirtualGoodResponse>
	{
		public BuyVirtualGoodsRequest() : base("BuyVirtualGoodsRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new BuyVirtualGoodResponse(response);
		}
		public BuyVirtualGoodsRequest SetShortCode(string shortCode)
		{
			request.AddString("shortCode", shortCode);
			return this;
		}
		public BuyVirtualGoodsRequest SetQuantity(long quantity)
		{
			request.AddNumber("quantity", quantity);
			return this;
		}
		public BuyVirtualGoodsRequest SetCurrencyType(long currencyType)
		{
			request.AddNumber("currencyType", currencyType);
			return this;
		}
	}
	
	public class GooglePlayBuyGoodsRequest : GSTypedRequest<GooglePlayBuyGoodsRequest, BuyVirtualGoodResponse>
	{
		public GooglePlayBuyGoodsRequest() : base("GooglePlayBuyGoodsRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new BuyVirtualGoodResponse(response);
		}
		public GooglePlayBuyGoodsRequest SetSignature(string signature)
		{
			request.AddString("signature", signature);
			return this;
		}
		public GooglePlayBuyGoodsRequest SetSignedData(string signedData)
		{
			request.AddString("signedData", signedData);
			return this;
		}
		public GooglePlayBuyGoodsRequest SetUniqueTransactionByPlayer(bool uniqueTransactionByPlayer)
		{
			request.AddBoolean("uniqueTransactionByPlayer", uniqueTransactionByPlayer);
			return this;
		}
	}
	
	public class AmazonBuyGoodsRequest : GSTypedRequest<AmazonBuyGoodsRequest, BuyVirtualGoodResponse>
	{
		public AmazonBuyGoodsRequest() : base("AmazonBuyGoodsRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new BuyVirtualGoodResponse(response);
		}
		public AmazonBuyGoodsRequest SetAmazonUserId(string amazonUserId)
		{
			request.AddString("amazonUserId", amazonUserId);
			return this;
		}
		public AmazonBuyGoodsRequest SetReceiptId(string receiptId)
		{
			request.AddString("receiptId", receiptId);
			return this;
		}
		public AmazonBuyGoodsRequest SetUniqueTransactionByPlayer(bool uniqueTransactionByPlayer)
		{
			request.AddBoolean("uniqueTransactionByPlayer", uniqueTransactionByPlayer);
			return this;
		}
	}
	
	public class SocialDisconnectRequest : GSTypedRequest<SocialDisconnectRequest, SocialDisconnectResponse>
	{
		public SocialDisconnectRequest() : base("SocialDisconnectRequest")
		{
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new SocialDisconnectResponse(response);
		}
		public SocialDisconnectRequest SetSystemId(string systemId)
		{
			request.AddString("systemId", systemId);
			return this;
		}
	}
}
