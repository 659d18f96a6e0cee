/*
 * Maps numbers through two Unity AnimationCurves whose keyframes come from static data.
 * Deserialize turns each list entry into a CurveKeyframeModel. The curves are built from those
 * lists on first use and then cached. Two methods evaluate a curve directly, while
 * GetSuccessRateWithPriceRate inverts the successRate curve by bisection. CurveKeyframeModel
 * stores one keyframe as four floats in a fixed order for serialization.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace President.Models.Defs
{
    [StaticSerializable]
    public class BuyoutRateDef : Def<BuyoutRateDef>
        , IStaticSerializable
    {       
        [SerializableField("priceRate")]
        protected List<CurveKeyframeModel>   m_priceRate;

        [SerializableField("successRate")]
        protected List<CurveKeyframeModel>   m_successRate;


        /// <summary>
        /// Caches built lazily by priceCurve and successCurve. They are not rebuilt if the keyframe
        /// lists change afterwards.
        /// </summary>
        protected AnimationCurve   m_priceCurve;
        protected AnimationCurve   m_successCurve;
        public BuyoutRateDef() {
        }

        void IStaticSerializable.Deserialize(SerializationContext ctx, object o)
        {
            var dict = o as Dictionary<string, object>;
            object fieldObject = null;
            fieldObject = dict["priceRate"];
            // A priceRate value that is not a list leaves m_priceRate null instead of empty.
            var kl = fieldObject as System.Collections.IList;
            if(kl == null) {
                m_priceRate = null;
            }
            else {
                m_priceRate = new List<CurveKeyframeModel>(kl.Count);
                for(int i=0; i<kl.Count; ++i) {
                    var k = (CurveKeyframeModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(CurveKeyframeModel), kl[i]));
                    m_priceRate.Add(k);
                }
            }

            fieldObject = dict["successRate"];
            var sl = fieldObject as System.Collections.IList;
            if(sl == null) {
                m_successRate = null;
            }
            else {
                m_successRate = new List<CurveKeyframeModel>(sl.Count);
                for(int i=0; i<sl.Count; ++i) {
                    var s = (CurveKeyframeModel)(ObjSerializer.DeserializeIObjSerializable(ctx, typeof(CurveKeyframeModel), sl[i]));
                    m_successRate.Add(s);
                }
            }
            
            fieldObject = dict["id"];
            m_id = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            if(dict.TryGetValue("v", out fieldObject)) 
            {
                m_compatibleVersion = new XorInt(System.Convert.ToInt32(fieldObject), ctx);
            }
        }

        public List<CurveKeyframeModel> priceRate { get { return m_priceRate; } }
        public List<CurveKeyframeModel> successRate { get { return m_successRate; } }

        protected AnimationCurve priceCurve {
            get {
                if(m_priceCurve == null) {
                    m_priceCurve = CreateCurve(m_priceRate);
                }
                return m_priceCurve;
            }
        }

        protected AnimationCurve successCurve {
            get {
                if(m_successCurve == null) {
                    m_successCurve = CreateCurve(m_successRate);
                }
                return m_successCurve;
            }
        }

        public float GetPriceRateWithBuildingValue(float buildingValue) {
            return priceCurve.Evaluate(buildingValue);
        }

        /// <summary>
        /// Despite its name, this evaluates the curve built from the successRate keyframes at the
        /// given input.
        /// </summary>
        public float GetPriceRateWithSuccessRate(float successRate) {
            return successCurve.Evaluate(successRate);
        }

        /// <summary>
        /// The bounds start at min 1 and max 0, so the search range covers every keyframe time. For
        /// keyframes from 0 to 2, the range is 0 to 2 and the first probe is 1. With no keyframes
        /// the bounds stay at 1 and 0, and the result comes from searching around 0.5. Each of the
        /// 10 steps halves the range, assuming the curve rises with time. The range ends at 1/1024
        /// of its starting width, and its midpoint is returned.
        /// </summary>
        public float GetSuccessRateWithPriceRate(float priceRate) {
            float min = 1f;
            float max = 0f;
            foreach(var p in this.successRate) {
                if(p.time < min) {
                    min = p.time;
                }
                if(p.time > max) {
                    max = p.time;
                }
            }

            const int INIT_DIV_COUNT = 10;

            float center = (min + max) * 0.5f;

            for(int i=0; i<INIT_DIV_COUNT; ++i)
            {
                var v = successCurve.Evaluate(center);
                // The curve value is above the target, so the answer lies below center and the
                // upper bound moves down to it.
                if(v > priceRate) {
                    max = center;
                    center = (min + center) * 0.5f;
                }
                else {
                    min = center;
                    center = (max + center) * 0.5f;
                }
            }

            return center;
        }

        /// <summary>
        /// Keys are added in list order, and AnimationCurve.AddKey places each one by its time.
        /// </summary>
        private AnimationCurve CreateCurve(List<CurveKeyframeModel> rates) {
            var curve = new AnimationCurve();
            foreach(var p in rates) {
                curve.AddKey(p.CreateKeyframe());
            }
            return curve;
        }
    }

    /// <summary>
    /// One curve keyframe (time, value and two tangents) that can be written to and read from
    /// serialized data.
    /// </summary>
    public class CurveKeyframeModel
        : IObjSerializable
        , IObjDeserializable
    {
        public CurveKeyframeModel() {
        }

        public CurveKeyframeModel(float time, float value, float inTangent, float outTangent) {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }

        public CurveKeyframeModel(Keyframe f)
            : this(f.time, f.value, f.inTangent, f.outTangent)
        {
        }

        public CurveKeyframeModel(CurveKeyframeModel rate)
            : this(rate.time, rate.value, rate.inTangent, rate.outTangent)
        {
        }

        /// <summary>
        /// Writes time, value, inTangent and outTangent in that order. Deserialize reads indexes 0
        /// to 3 in the same order, so the two methods must change together.
        /// </summary>
        object IObjSerializable.Serialize(SerializationContext ctx) {
            List<float> ft = new List<float>();
            ft.Add(time);
            ft.Add(value);
            ft.Add(inTangent);
            ft.Add(outTangent);

            return ObjSerializer.Serialize(ft, ctx);
        }

        /// <summary>
        /// Input that is not a List&lt;object&gt; is ignored, so the four values keep their current
        /// state (0 on a new instance). A list shorter than four entries throws while indexing.
        /// </summary>
        void IObjDeserializable.Deserialize(SerializationContext ctx, object o) {
            var objL = o as List<object>;
            if(objL != null) {
                var ft = ObjSerializer.Deserialize<List<float>>(o, ctx);
                time = ft[0];
                value = ft[1];
                inTangent = ft[2];
                outTangent = ft[3];
            }
        }

        public float time { get; private set; }
        public float value { get; private set; }
        public float inTangent { get; private set; }
        public float outTangent { get; private set; }
        public int tangentMode { get; private set; }

        public Keyframe CreateKeyframe() {
            return new Keyframe(time, value, inTangent, outTangent);
        }
    }
}
