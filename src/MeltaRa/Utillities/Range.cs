/*
 * Serializable float interval; the WithinRange test includes both ends and is never true when Min
 * exceeds Max.
 */
using UnityEngine;


namespace MeltaRa.Utillities {
	[System.Serializable]
	public class Range {
		public float Min;
		public float Max;
        public Range() { }

        public bool WithinRange(float value)
        {
            if (Min <= value && Max >= value) return true;
            return false;
        }

	}
}
