/*
 * Builds Simon-style symbol sequences that grow each round and checks the player's input against
 * them. Pattern holds elements that each pair a symbol with a reveal time, and Duration is the sum
 * of those times. SimonPatternGenerator keeps the last pattern and a round counter. GetNext takes
 * the start length and duration on the first call and the two calculators after that, keeps the
 * earlier symbols when reusing, fills new slots at random and splits the duration evenly.
 */
using System;

namespace SimonGenerator
{
    public class Pattern
    {
        public struct sPatternElement
        {
            public int Symbol;
            public float RevealTime;
        }

        private sPatternElement[] m_Symbols;

        public Pattern(int size)
        {
            m_Symbols = new sPatternElement[size];
        }
         
        public int Length
        {
            get { return m_Symbols.Length; }
        }

        public float Duration
        {
            get
            {
                float duration = 0f;
                for (int i = 0, cachedLength = Length; i < cachedLength; i++)
                {
                    duration += m_Symbols[i].RevealTime;
                }
                return duration;
            }
        }

        public sPatternElement this [int key]
        {
            get
            {
                return m_Symbols[key];
            }
            set
            {
                m_Symbols[key] = value;
            }
        }
    }

    public class SimonPatternGenerator
    {
        /// <summary>
        /// The length calculator's float result is truncated by an int cast, so 4.9 becomes 4.
        /// </summary>
        public delegate float ProgressionCurveCalculator(Pattern prevPattern, int iteration);

        /// <summary>
        /// Random is created without a seed, so the symbol sequences differ from run to run.
        /// </summary>
        private System.Random m_RNG = new System.Random();

        private int m_SymbolCount;
        private int m_StartLength;
        private float m_StartDuration;

        private ProgressionCurveCalculator m_LengthCalculator;
        private ProgressionCurveCalculator m_DurationCalculator;

        private int m_Iteration;
        private Pattern m_PrevPattern;

        public SimonPatternGenerator( int symbolCount, int startLength, float startDuration, ProgressionCurveCalculator lengthCalculator = null, ProgressionCurveCalculator durationCalculator = null)
        {
            m_SymbolCount = symbolCount;
            m_StartLength = startLength;
            m_StartDuration = startDuration;
            m_LengthCalculator = lengthCalculator;
            m_DurationCalculator = durationCalculator;

            if(m_LengthCalculator == null)
            {
                m_LengthCalculator = ClassicLengthCalculator;
            }

            if(m_DurationCalculator == null)
            {
                m_DurationCalculator = ClassicDurationCalculator;
            }
        }

        public Pattern GetNext( bool reusePattern = true )
        {
            // The counter is incremented before use, so the first call counts as round 1 and the
            // first call to a calculator gets 2.
            m_Iteration++;
            int newPatternLength = 0;
            float newPatternDuration = 0;
            if( m_PrevPattern == null )
            {
                newPatternLength = m_StartLength;
                newPatternDuration = m_StartDuration;
            }
            else
            {
                newPatternLength = (int)m_LengthCalculator( m_PrevPattern, m_Iteration ) ;
                newPatternDuration = m_DurationCalculator( m_PrevPattern, m_Iteration ) ;
            }

            Pattern newPattern = new Pattern( newPatternLength );
            // With a start length of 3 and a duration of 1.5, each symbol is revealed for 0.5.
            float revealDuration = newPatternDuration / newPatternLength;
            for( int i = 0; i < newPatternLength; i++ )
            {
                Pattern.sPatternElement element;
                if( reusePattern && m_PrevPattern != null && m_PrevPattern.Length > i )
                {
                    // sPatternElement is a struct, so changing RevealTime on this copy leaves the
                    // previous pattern untouched.
                    element = m_PrevPattern[i];
                    element.RevealTime = revealDuration;
                }
                else
                {
                    // The upper bound of Next is exclusive, so symbols range from 0 to
                    // m_SymbolCount - 1.
                    element.Symbol = m_RNG.Next( 0, m_SymbolCount );
                    element.RevealTime = revealDuration;
                }

                newPattern[i] = element;
            }

            // The new pattern is stored even when reuse is off, so the next round grows from it.
            m_PrevPattern = newPattern;

            return newPattern;
        }

        public bool ComparePattern( Pattern pattern, int[] symbols )
        {
            // A mismatch in length fails at once, so partial input never counts as a match.
            if( pattern.Length != symbols.Length )
            {
                return false;
            }
            else
            {
                for( int i = 0, cachedCount = pattern.Length; i < cachedCount; i++ )
                {
                    if( pattern[i].Symbol != symbols[i] )
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private float ClassicLengthCalculator( Pattern prevPattern, int iteration )
        {
            return prevPattern.Length + 1;
        }

        private float ClassicDurationCalculator( Pattern prevPattern, int iteration )
        {
            // For a previous pattern of length 3 and duration 1.5 this gives 1.5 + 1/4 = 1.75;
            // spread over 4 symbols, each is revealed for 0.4375.
            return prevPattern.Duration + 1f/(prevPattern.Length + 1f);
        }
    }
}
