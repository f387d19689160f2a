// Stand-in for HOTween (Holoville.HOTween): one tween, setting fields or properties of its target by reflection as the clock runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Core;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener : ABSTweenComponent
    {
        sealed class PropTween
        {
            internal FieldInfo Field;
            internal PropertyInfo Property;
            internal Type Type;
            internal float[] Start;
            internal float[] Change;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal readonly object m_Target;
        internal readonly TweenParms m_Parms;
        internal readonly int m_Frame;
        internal bool m_Complete;
        readonly float m_Duration;
        readonly float m_ShakePeriod;
        float m_DelayLeft;
        float m_Elapsed;
        List<PropTween> m_Props;

        // shakePeriod > 0 makes a shake: the properties swing around their values by the given offsets, fading out.
        internal Tweener(object target, float duration, TweenParms parms, float shakePeriod)
        {
            m_Target = target;
            m_Duration = duration;
            m_Parms = parms;
            m_ShakePeriod = shakePeriod;
            m_DelayLeft = parms.m_Delay;
            m_Frame = Time.frameCount;
        }

        internal void Advance(float dt)
        {
            if (m_DelayLeft > 0f)
            {
                m_DelayLeft -= dt;
                if (m_DelayLeft > 0f)
                {
                    return;
                }
                dt = -m_DelayLeft;
                m_DelayLeft = 0f;
            }
            if (m_Props == null)
            {
                Startup();
            }
            m_Elapsed += dt;
            int loops = m_Parms.m_Loops;
            bool done = loops >= 0 && m_Elapsed >= m_Duration * Math.Max(loops, 1);
            int loop;
            float p;
            if (done || m_Duration <= 0f)
            {
                loop = Math.Max(loops, 1) - 1;
                p = 1f;
            }
            else
            {
                loop = (int)(m_Elapsed / m_Duration);
                p = (m_Elapsed - loop * m_Duration) / m_Duration;
            }
            Apply(loop, p);
            if (m_Parms.m_OnUpdate != null)
            {
                m_Parms.m_OnUpdate();
            }
            if (done)
            {
                m_Complete = true;
                if (m_Parms.m_AutoKill)
                {
                    m_Killed = true;
                }
                if (m_Parms.m_OnComplete != null)
                {
                    m_Parms.m_OnComplete();
                }
            }
        }

        // Start values are read when the tween starts playing (after its delay), as HOTween does.
        void Startup()
        {
            m_Props = new List<PropTween>();
            foreach (TweenParms.PropSetting setting in m_Parms.m_Props)
            {
                PropTween prop = Find(m_Target.GetType(), setting.Name);
                if (prop == null)
                {
                    Debug.LogWarning("HOTween: " + m_Target.GetType().Name + " has no field or property " + setting.Name);
                    continue;
                }
                prop.Start = ToFloats(prop.Field != null ? prop.Field.GetValue(m_Target) : prop.Property.GetValue(m_Target));
                float[] end = ToFloats(setting.Value);
                if (prop.Start == null || end == null || end.Length != prop.Start.Length)
                {
                    Debug.LogWarning("HOTween: cannot tween " + setting.Name + " of " + m_Target.GetType().Name + " to " + setting.Value);
                    continue;
                }
                bool relative = setting.Relative || m_ShakePeriod > 0f;
                prop.Change = new float[end.Length];
                for (int i = 0; i < end.Length; i++)
                {
                    prop.Change[i] = relative ? end[i] : end[i] - prop.Start[i];
                }
                m_Props.Add(prop);
            }
        }

        void Apply(int loop, float p)
        {
            float e;
            float offset = 0f;
            LoopType loopType = m_Parms.m_LoopType;
            if (m_ShakePeriod > 0f)
            {
                e = (1f - Easing.Apply(m_Parms.m_Ease, p)) * (float)Math.Sin(2 * Math.PI * p / m_ShakePeriod);
            }
            else if (loop % 2 == 1 && loopType == LoopType.Yoyo)
            {
                e = Easing.Apply(m_Parms.m_Ease, 1f - p);
            }
            else if (loop % 2 == 1 && loopType == LoopType.YoyoInverse)
            {
                e = 1f - Easing.Apply(m_Parms.m_Ease, p);
            }
            else
            {
                e = Easing.Apply(m_Parms.m_Ease, p);
                if (loopType == LoopType.Incremental)
                {
                    offset = loop;
                }
            }
            foreach (PropTween prop in m_Props)
            {
                float[] values = new float[prop.Start.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = prop.Start[i] + prop.Change[i] * (offset + e);
                }
                object value = FromFloats(values, prop.Type);
                if (prop.Field != null)
                {
                    prop.Field.SetValue(m_Target, value);
                }
                else
                {
                    prop.Property.SetValue(m_Target, value);
                }
            }
        }

        static PropTween Find(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Flags);
                if (field != null)
                {
                    return new PropTween { Field = field, Type = field.FieldType };
                }
                PropertyInfo property = t.GetProperty(name, Flags);
                if (property != null && property.CanRead && property.CanWrite)
                {
                    return new PropTween { Property = property, Type = property.PropertyType };
                }
            }
            return null;
        }

        // Values as float arrays: numbers, Vector3, Color, and Quaternion as its euler angles.
        static float[] ToFloats(object value)
        {
            // Only Vector3, Quaternion, Color, float, int, double and long are turned into floats;
            // any other type, such as Vector2, Rect, Color32 or string, gives null, so Startup
            // skips that property with a warning, whereas HOTween tweens those types through its
            // plugins.
            if (value is Vector3 v)
            {
                return new float[] { v.x, v.y, v.z };
            }
            if (value is Quaternion q)
            {
                Vector3 euler = q.eulerAngles;
                return new float[] { euler.x, euler.y, euler.z };
            }
            if (value is Color c)
            {
                return new float[] { c.r, c.g, c.b, c.a };
            }
            if (value is float || value is int || value is double || value is long)
            {
                return new float[] { Convert.ToSingle(value) };
            }
            return null;
        }

        static object FromFloats(float[] a, Type type)
        {
            if (type == typeof(Vector3))
            {
                return new Vector3(a[0], a[1], a[2]);
            }
            if (type == typeof(Quaternion))
            {
                return Quaternion.Euler(a[0], a[1], a[2]);
            }
            if (type == typeof(Color))
            {
                return new Color(a[0], a[1], a[2], a[3]);
            }
            if (type == typeof(int))
            {
                return (int)Math.Round(a[0]);
            }
            if (type == typeof(long))
            {
                return (long)Math.Round(a[0]);
            }
            if (type == typeof(double))
            {
                return (double)a[0];
            }
            return a[0];
        }
    }
}
