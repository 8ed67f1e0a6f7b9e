// Stand-in for the GameSparks real-time SDK data (GameSparks.RT): RTData holding RTVector values by index.
using System.Collections.Generic;

namespace GameSparks.RT
{
    public struct RTVector
    {
        public float? x;
        public float? y;
        public float? z;
        public float? w;

        public RTVector(float x, float y)
        {
            this.x = x;
            this.y = y;
            z = null;
            w = null;
        }

        public RTVector(float x, float y, float z) : this(x, y)
        {
            this.z = z;
        }

        public RTVector(float x, float y, float z, float w) : this(x, y, z)
        {
            this.w = w;
        }
    }

    /// <summary>
    /// Only vectors are kept in this stub; the SDK's RTData also holds ints, strings and nested
    /// data.
    /// </summary>
    public class RTData
    {
        readonly Dictionary<uint, RTVector> vectors = new Dictionary<uint, RTVector>();

        public RTData SetRTVector(uint index, RTVector value)
        {
            vectors[index] = value;
            return this;
        }

        public RTVector? GetRTVector(uint index)
        {
            RTVector value;
            return vectors.TryGetValue(index, out value) ? value : (RTVector?)null;
        }
    }
}
