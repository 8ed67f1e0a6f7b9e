// Stand-in for the GameSparks SDK's platform behaviour (GameSparks.Platforms.DefaultPlatform): connects on Start and hands queued answers to their callbacks on a later frame.
using System;
using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

namespace GameSparks.Platforms
{
    public class DefaultPlatform : MonoBehaviour
    {
        // Each answer with the engine frame it was queued in; it is handed over in the Update of a later frame.
        static readonly List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

        internal static void Queue(Action handOver)
        {
            answers.Add(new KeyValuePair<int, Action>(Host.frame, handOver));
        }

        internal static void Reset()
        {
            answers.Clear();
        }

        void Start()
        {
            DontDestroyOnLoad(gameObject);
            GS.SetAvailable(true);
        }

        void Update()
        {
            while (answers.Count > 0 && answers[0].Key < Host.frame)
            {
                Action handOver = answers[0].Value;
                answers.RemoveAt(0);
                handOver();
            }
        }
    }
}
