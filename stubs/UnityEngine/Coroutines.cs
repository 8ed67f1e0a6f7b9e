// Stand-in for the Unity engine: Coroutine and the yield instructions the scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;

        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal bool done;

        //the frame of the last yield and the game time it waits for
        internal int frame;

        internal double until;
    }

    //scaled game time; only the seconds are kept, so one object can be yielded again
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    //no renderer: the end of this frame is reached on the next step, as with null
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitUntil : IEnumerator
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public object Current => null;

        public bool MoveNext() => !predicate();

        public void Reset()
        {
        }
    }
}
