// Stand-in for the Unity engine (UnityEngine): AnimationCurve and its keys. Evaluate interpolates
// between the two keys around the time along the cubic their values and tangents make, and holds
// the first or last value outside them.
namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value)
            : this(time, value, 0f, 0f)
        {
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public int length
        {
            get { return keys.Length; }
        }

        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; ++i)
            {
                Keyframe a = keys[i - 1], b = keys[i];
                if (time < b.time)
                {
                    float span = b.time - a.time;
                    float s = (time - a.time) / span;
                    float s2 = s * s, s3 = s2 * s;
                    return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * span * a.outTangent
                        + (3f * s2 - 2f * s3) * b.value + (s3 - s2) * span * b.inTangent;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
