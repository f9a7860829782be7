using System;
using System.Collections.Generic;

namespace TelraTia.AgeGates
{
    /// <summary>
    /// One age gate challenge: digits spelled out in words that an adult taps in the same order.
    /// Reports once how it ended: succeeded (right answer), failed (wrong answer) or cancelled.
    /// </summary>
    public class AgeGate
    {
        public enum eChallengeType
        {
            SEQUENCE
        }

        #region Members

        // Key of the gate in the parameters of the flow action that opens the age gate view.
        public const string PARAMETER_KEY = "AgeGate";
        public const int SEQUENCE_LENGTH = 3;

        private static readonly string[] DIGIT_NAMES = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };

        private readonly bool m_ShowLeavingAgeGate;
        private readonly int[] m_Sequence;

        public Action Cancelled;
        public Action Failed;
        public Action Succeeded;

        #endregion

        #region Properties

        /// <summary>
        /// The gate warns that passing it leaves the app.
        /// </summary>
        public bool ShowLeavingAgeGate
        {
            get { return m_ShowLeavingAgeGate; }
        }

        public int SequenceLength
        {
            get { return m_Sequence.Length; }
        }

        /// <summary>
        /// What the player is asked, e.g. "Tap: seven, two, five".
        /// </summary>
        public string ChallengeText
        {
            get
            {
                List<string> words = new List<string>();
                foreach (int digit in m_Sequence)
                {
                    words.Add(DIGIT_NAMES[digit]);
                }
                return "Tap: " + string.Join(", ", words.ToArray());
            }
        }

        #endregion

        #region Constructors

        public AgeGate(eChallengeType challengeType, bool showLeavingAgeGate)
        {
            m_ShowLeavingAgeGate = showLeavingAgeGate;
            m_Sequence = new int[SEQUENCE_LENGTH];
            for (int i = 0; i < m_Sequence.Length; i++)
            {
                m_Sequence[i] = UnityEngine.Random.Range(0, DIGIT_NAMES.Length);
            }
        }

        #endregion

        #region Public Methods

        public bool IsRightAnswer(List<int> answer)
        {
            if (answer.Count != m_Sequence.Length)
            {
                return false;
            }
            for (int i = 0; i < m_Sequence.Length; i++)
            {
                if (answer[i] != m_Sequence[i])
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
