// Stand-in for the GameSparks SDK core (GameSparks.Core): connection state, request data and typed requests/responses, answered by GameSparksServer.
using System;
using System.Collections.Generic;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Platforms;

namespace GameSparks.Core
{
    public static class GS
    {
        static string userId;

        public static bool Available { get; private set; }

        public static bool Authenticated => Available && userId != null;

        public static event Action<bool> GameSparksAvailable;

        public static event Action<string> GameSparksAuthenticated;

        public static void Disconnect() => SetAvailable(false);

        public static void Reconnect() => SetAvailable(true);

        internal static void SetAvailable(bool available)
        {
            Available = available;
            GameSparksAvailable?.Invoke(available);
        }

        internal static void SignedIn(string id)
        {
            userId = id;
            GameSparksAuthenticated?.Invoke(id);
        }

        internal static void Reset()
        {
            Available = false;
            userId = null;
            GameSparksAvailable = null;
            GameSparksAuthenticated = null;
        }
    }

    public class GameSparksSettings
    {
        public static string ApiKey { get; set; }
        public static string ApiSecret { get; set; }
        public static bool PreviewBuild { get; set; }
        public static bool DebugBuild { get; set; }

        internal static void Reset()
        {
            ApiKey = null;
            ApiSecret = null;
            PreviewBuild = false;
            DebugBuild = false;
        }
    }

    public class GSData
    {
        internal readonly Dictionary<string, object> data;

        internal GSData(Dictionary<string, object> data)
        {
            this.data = data;
        }

        public bool ContainsKey(string key) => data.ContainsKey(key);

        public string GetString(string key) => Get(key) as string;

        public long? GetNumber(string key) => Get(key) as long?;

        public bool? GetBoolean(string key) => Get(key) as bool?;

        internal GSData GetGSData(string key) => Get(key) as GSData;

        internal object Get(string key)
        {
            object value;
            data.TryGetValue(key, out value);
            return value;
        }

        public override string ToString() => "{" + string.Join(", ", data.Select(kv => kv.Key + ": " + kv.Value)) + "}";
    }

    public class GSObject : GSData
    {
        internal GSObject(Dictionary<string, object> data) : base(data) { }
    }

    public class GSRequestData : GSData
    {
        /// <summary>
        /// Internal in this stub, so code outside it cannot build free-form request data; the SDK's
        /// GSRequestData has a public constructor.
        /// </summary>
        internal GSRequestData() : base(new Dictionary<string, object>()) { }

        public GSRequestData AddString(string key, string value)
        {
            data[key] = value;
            return this;
        }

        public GSRequestData AddNumber(string key, long value)
        {
            data[key] = value;
            return this;
        }

        public GSRequestData AddBoolean(string key, bool value)
        {
            data[key] = value;
            return this;
        }
    }

    public abstract class GSTypedRequest<TRequest, TResponse> where TResponse : GSTypedResponse
    {
        readonly string requestType;

        protected GSRequestData request = new GSRequestData();

        protected GSTypedRequest(string requestType)
        {
            this.requestType = requestType;
        }

        protected abstract GSTypedResponse BuildResponse(GSObject response);

        /// <summary>Sends the request to the server now; its answer reaches the callback on a later frame.</summary>
        public void Send(Action<TResponse> callback)
        {
            // The in-process server is asked, and changes its state, before Send returns; the SDK
            // instead sends the request to the GameSparks service and calls back only once its
            // reply arrives.
            GSObject answer = GameSparksServer.Answer(requestType, request);
            GSData errors = answer.GetGSData("error");
            Console.WriteLine("GameSparks: " + requestType + (request.ContainsKey("eventKey") ? " " + request.GetString("eventKey") : "") + " -> " + (errors == null ? "ok" : "error " + errors));
            DefaultPlatform.Queue(() =>
            {
                TResponse response = (TResponse)BuildResponse(answer);
                AuthenticationResponse authentication = response as AuthenticationResponse;
                if (authentication != null && !authentication.HasErrors)
                {
                    GS.SignedIn(authentication.UserId);
                }
                callback(response);
            });
        }
    }

    public class GSTypedResponse
    {
        protected readonly GSData response;

        public GSTypedResponse(GSData response)
        {
            this.response = response;
        }

        public bool HasErrors => response.ContainsKey("error");

        public GSData Errors => response.GetGSData("error");

        public GSData ScriptData => response.GetGSData("scriptData");
    }
}
