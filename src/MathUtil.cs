/*
 * Holds a random float drawn from a min-max range. CurrentValue returns the last draw, while
 * reading NewValue draws again and stores the result.
 */
using UnityEngine;

public class MathUtil
{
    public class RandomFloatPair
    {
        private float m_min;
        private float m_max;
        private float m_currentValue;

        public RandomFloatPair(float min, float max)
        {
            m_min = min;
            m_max = max;
            // Random.Range with floats includes both ends, so a min equal to max always yields
            // that value.
            m_currentValue = Random.Range(m_min, m_max);
        }

        public float CurrentValue {
            get { return m_currentValue; }
        }

        public float NewValue
        {
            get
            {
                m_currentValue = Random.Range(m_min, m_max);
                return m_currentValue;
            }
        }
    }
}
