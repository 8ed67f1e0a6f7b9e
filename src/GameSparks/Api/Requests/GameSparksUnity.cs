using UnityEngine;
using GameSparks.Core;
using GameSparks.RT;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameSparksUnity : MonoBehaviour
{
    // Create this GameObject to peform GameSparks specific game object initializion at runtime
    public GameSparksSettings settings;

    void Start()
    {
        gameObject.AddComponent <GameSparks.Platforms.DefaultPlatform>();
    }

    void OnGUI()
    {
        if (GameSparksSettings.PreviewBuild)
        {
            GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.BeginHorizontal();
            GUILayout.Space(10);
            GUILayout.Label("GameSparks Preview mode", GUILayout.Width(200), GUILayout.Height(25));
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
}

public static class RTDataExtensions
{
    public static RTData SetVector2(this RTData data, uint index, Vector2 vector2)
    {
        data.SetRTVector(index, new RTVector(vector2.x, vector2.y));
        return data;
    }

    public static Vector2? GetVector2(this RTData data, uint index)
    {
        if (data.GetRTVector(index).HasValue)
        {
            var vector = data.GetRTVector(index).Value;
            return new Vector2(vector.x.Value, vector.y.Value);
        }
        return null;
    }

    public static RTData SetVector3(this RTData data, uint index, Vector3 vector3)
    {
        data.SetRTVector(index, new RTVector(vector3.x, vector3.y, vector3.z));
        return data;
    }

    public static Vector3? GetVector3(this RTData data, uint index)
    {
        if (data.GetRTVector(index).HasValue)
        {
            var vector = data.GetRTVector(index).Value;
            if (!vector.z.HasValue)
            {
                return null;
            }
            else
            {
                return new Vector3(vector.x.Value, vector.y.Value, vector.z.Value);
            }
        }
        return null;
    }

    public static RTData SetVector4(this RTData data, uint index, Vector4 vector4)
    {
        data.SetRTVector(index, new RTVector(vector4.x, vector4.y, vector4.z, vector4.w));
        return data;
    }

    public static Vector4? GetVector4(this RTData data, uint index)
    {
        if (data.GetRTVector(index).HasValue)
        {
            var vector = data.GetRTVector(index).Value;
            if (!vector.w.HasValue)
            {
                return null;
            }
            else
            {
                return new Vector4(vector.x.Value, vector.y.Value, vector.z.Value, vector.w.Value);
            }
        }
        return null;
    }
}

namespace GameSparks.Api.Requests
{
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_addCoins : GSTypedRequest<LogEventRequest_addCoins, LogEventResponse>
	{
		public LogEventRequest_addCoins() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "addCoins");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_addCoins Set_coinsToAdd( long value )
		{
			request.AddNumber("coinsToAdd", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_addCoins : GSTypedRequest<LogChallengeEventRequest_addCoins, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_addCoins() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "addCoins");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_addCoins SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_addCoins Set_coinsToAdd( long value )
		{
			request.AddNumber("coinsToAdd", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_award120SecondsAchievement : GSTypedRequest<LogEventRequest_award120SecondsAchievement, LogEventResponse>
	{
		public LogEventRequest_award120SecondsAchievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "award120SecondsAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_award120SecondsAchievement : GSTypedRequest<LogChallengeEventRequest_award120SecondsAchievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_award120SecondsAchievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "award120SecondsAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_award120SecondsAchievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_award30SecondsAchievement : GSTypedRequest<LogEventRequest_award30SecondsAchievement, LogEventResponse>
	{
		public LogEventRequest_award30SecondsAchievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "award30SecondsAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_award30SecondsAchievement : GSTypedRequest<LogChallengeEventRequest_award30SecondsAchievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_award30SecondsAchievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "award30SecondsAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_award30SecondsAchievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_award60SecondsAchievement : GSTypedRequest<LogEventRequest_award60SecondsAchievement, LogEventResponse>
	{
		public LogEventRequest_award60SecondsAchievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "award60SecondsAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_award60SecondsAchievement : GSTypedRequest<LogChallengeEventRequest_award60SecondsAchievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_award60SecondsAchievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "award60SecondsAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_award60SecondsAchievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_awardLevel2Achievement : GSTypedRequest<LogEventRequest_awardLevel2Achievement, LogEventResponse>
	{
		public LogEventRequest_awardLevel2Achievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "awardLevel2Achievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_awardLevel2Achievement : GSTypedRequest<LogChallengeEventRequest_awardLevel2Achievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_awardLevel2Achievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "awardLevel2Achievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_awardLevel2Achievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_awardLevel3Achievement : GSTypedRequest<LogEventRequest_awardLevel3Achievement, LogEventResponse>
	{
		public LogEventRequest_awardLevel3Achievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "awardLevel3Achievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_awardLevel3Achievement : GSTypedRequest<LogChallengeEventRequest_awardLevel3Achievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_awardLevel3Achievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "awardLevel3Achievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_awardLevel3Achievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_awardShopAchievement : GSTypedRequest<LogEventRequest_awardShopAchievement, LogEventResponse>
	{
		public LogEventRequest_awardShopAchievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "awardShopAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_awardShopAchievement : GSTypedRequest<LogChallengeEventRequest_awardShopAchievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_awardShopAchievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "awardShopAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_awardShopAchievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_awardTutorialAchievement : GSTypedRequest<LogEventRequest_awardTutorialAchievement, LogEventResponse>
	{
		public LogEventRequest_awardTutorialAchievement() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "awardTutorialAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_awardTutorialAchievement : GSTypedRequest<LogChallengeEventRequest_awardTutorialAchievement, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_awardTutorialAchievement() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "awardTutorialAchievement");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_awardTutorialAchievement SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_canPlaySurvival : GSTypedRequest<LogEventRequest_canPlaySurvival, LogEventResponse>
	{
		public LogEventRequest_canPlaySurvival() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "canPlaySurvival");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_canPlaySurvival : GSTypedRequest<LogChallengeEventRequest_canPlaySurvival, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_canPlaySurvival() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "canPlaySurvival");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_canPlaySurvival SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_getItemCoinPrice : GSTypedRequest<LogEventRequest_getItemCoinPrice, LogEventResponse>
	{
		public LogEventRequest_getItemCoinPrice() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "getItemCoinPrice");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_getItemCoinPrice Set_itemID( string value )
		{
			request.AddString("itemID", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_getItemCoinPrice : GSTypedRequest<LogChallengeEventRequest_getItemCoinPrice, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_getItemCoinPrice() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "getItemCoinPrice");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_getItemCoinPrice SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_getItemCoinPrice Set_itemID( string value )
		{
			request.AddString("itemID", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_hasWatchedSurvivalAd : GSTypedRequest<LogEventRequest_hasWatchedSurvivalAd, LogEventResponse>
	{
		public LogEventRequest_hasWatchedSurvivalAd() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "hasWatchedSurvivalAd");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_hasWatchedSurvivalAd : GSTypedRequest<LogChallengeEventRequest_hasWatchedSurvivalAd, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_hasWatchedSurvivalAd() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "hasWatchedSurvivalAd");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_hasWatchedSurvivalAd SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_postScore : GSTypedRequest<LogEventRequest_postScore, LogEventResponse>
	{
		public LogEventRequest_postScore() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "postScore");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_postScore Set_score( long value )
		{
			request.AddNumber("score", value);
			return this;
		}
		
		public LogEventRequest_postScore Set_day( string value )
		{
			request.AddString("day", value);
			return this;
		}
		
		public LogEventRequest_postScore Set_week( string value )
		{
			request.AddString("week", value);
			return this;
		}
		
		public LogEventRequest_postScore Set_month( string value )
		{
			request.AddString("month", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_postSurvivalScore : GSTypedRequest<LogEventRequest_postSurvivalScore, LogEventResponse>
	{
		public LogEventRequest_postSurvivalScore() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "postSurvivalScore");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_postSurvivalScore Set_score( long value )
		{
			request.AddNumber("score", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_postSurvivalScore : GSTypedRequest<LogChallengeEventRequest_postSurvivalScore, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_postSurvivalScore() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "postSurvivalScore");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_postSurvivalScore SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_postSurvivalScore Set_score( long value )
		{
			request.AddNumber("score", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_recordPlayerDeath : GSTypedRequest<LogEventRequest_recordPlayerDeath, LogEventResponse>
	{
		public LogEventRequest_recordPlayerDeath() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "recordPlayerDeath");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_recordPlayerDeath Set_playerDeaths( long value )
		{
			request.AddNumber("playerDeaths", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_recordPlayerDeath : GSTypedRequest<LogChallengeEventRequest_recordPlayerDeath, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_recordPlayerDeath() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "recordPlayerDeath");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_recordPlayerDeath SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_recordPlayerDeath Set_playerDeaths( long value )
		{
			request.AddNumber("playerDeaths", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_recordSpikeHit : GSTypedRequest<LogEventRequest_recordSpikeHit, LogEventResponse>
	{
		public LogEventRequest_recordSpikeHit() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "recordSpikeHit");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
		
		public LogEventRequest_recordSpikeHit Set_spikesHit( long value )
		{
			request.AddNumber("spikesHit", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_recordSpikeHit : GSTypedRequest<LogChallengeEventRequest_recordSpikeHit, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_recordSpikeHit() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "recordSpikeHit");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_recordSpikeHit SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
		
		public LogChallengeEventRequest_recordSpikeHit Set_spikesHit( long value )
		{
			request.AddNumber("spikesHit", value);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_recordSurvivalModeAttempt : GSTypedRequest<LogEventRequest_recordSurvivalModeAttempt, LogEventResponse>
	{
		public LogEventRequest_recordSurvivalModeAttempt() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "recordSurvivalModeAttempt");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_recordSurvivalModeAttempt : GSTypedRequest<LogChallengeEventRequest_recordSurvivalModeAttempt, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_recordSurvivalModeAttempt() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "recordSurvivalModeAttempt");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_recordSurvivalModeAttempt SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_resetSurvivalMode : GSTypedRequest<LogEventRequest_resetSurvivalMode, LogEventResponse>
	{
		public LogEventRequest_resetSurvivalMode() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "resetSurvivalMode");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogChallengeEventRequest_resetSurvivalMode : GSTypedRequest<LogChallengeEventRequest_resetSurvivalMode, LogChallengeEventResponse>
	{
		public LogChallengeEventRequest_resetSurvivalMode() : 
				base("LogChallengeEventRequest")
		{
			request.AddString("eventKey", "resetSurvivalMode");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogChallengeEventResponse((GSData)response);
		}
		public LogChallengeEventRequest_resetSurvivalMode SetChallengeInstanceId(string challengeInstanceId)
		{
			request.AddString("challengeInstanceId", challengeInstanceId);
			return this;
		}
	}
}


namespace GameSparks.Api.Requests
{
	
	using GameSparks.Core;
	using GameSparks.Api.Requests;
	using GameSparks.Api.Responses;
	
	
	public class LogEventRequest_survivalAdWatched : GSTypedRequest<LogEventRequest_survivalAdWatched, LogEventResponse>
	{
		public LogEventRequest_survivalAdWatched() : 
				base("LogEventRequest")
		{
			request.AddString("eventKey", "survivalAdWatched");
		}
		protected override GSTypedResponse BuildResponse(GSObject response)
		{
			return new LogEventResponse((GSData)response);
		}
	}
}
