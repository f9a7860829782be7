// Stand-in for the Unity engine: UnityEngine.ParticleSystem (with the modules the game reads and sets) and
// ParticleSystemRenderer. No particle is simulated or drawn: the system keeps its settings and its play state;
// a system that does not loop stops playing when its duration has gone by.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        #region Modules

        public struct MinMaxCurve
        {
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMax = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public float arc { get { return m_System.m_ShapeArc; } set { m_System.m_ShapeArc = value; } }
            public float radius { get { return m_System.m_ShapeRadius; } set { m_System.m_ShapeRadius = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem m_System;

            internal TextureSheetAnimationModule(ParticleSystem system) { m_System = system; }

            public int cycleCount { get { return m_System.m_SheetCycleCount; } set { m_System.m_SheetCycleCount = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal VelocityOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_VelocityEnabled; } set { m_System.m_VelocityEnabled = value; } }
        }

        #endregion

        #region Members

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        [SerializeField] private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_StartRotation = new MinMaxCurve(0f);
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private float m_ShapeArc = 360f;
        [SerializeField] private float m_ShapeRadius = 1f;
        [SerializeField] private int m_SheetCycleCount = 1;
        [SerializeField] private bool m_VelocityEnabled;

        // Set once Play or Stop has been called; until then a play-on-awake system that loops counts as playing
        // while its GameObject is active.
        [System.NonSerialized] private bool m_Controlled;
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private float m_PlayStart;

        #endregion

        #region Properties

        public MainModule main { get { return new MainModule(this); } }

        public ShapeModule shape { get { return new ShapeModule(this); } }

        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        public bool playOnAwake { get { return m_PlayOnAwake; } }
        public float startLifetime { get { return m_StartLifetime.constantMax; } set { m_StartLifetime = value; } }
        public float startSize { get { return m_StartSize.constantMax; } set { m_StartSize = value; } }
        public float startRotation { get { return m_StartRotation.constantMax; } set { m_StartRotation = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Controlled)
                {
                    // A play-on-awake system that does not loop reads as stopped here until Play
                    // is called. The engine plays it on awake and reports it as playing.
                    return m_PlayOnAwake && m_Loop && gameObject.activeInHierarchy;
                }
                // A system that does not loop stops playing here once its duration has passed. The
                // engine keeps isPlaying true until its last particles have also died.
                return m_Playing && (m_Loop || Elapsed() < m_Duration);
            }
        }

        #endregion

        #region Public Methods

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (!(system.m_Controlled && system.m_Playing && system.isPlaying))
                {
                    system.m_PlayStart = Time.time;
                }
                system.m_Controlled = true;
                system.m_Playing = true;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Controlled = true;
                system.m_Playing = false;
            }
        }

        /// <summary>
        /// This does nothing here, since no particles exist, whereas the engine removes all live
        /// particles.
        /// </summary>
        public void Clear(bool withChildren)
        {
        }

        #endregion

        #region Private Methods

        private float Elapsed()
        {
            return (Time.time - m_PlayStart) * m_SimulationSpeed;
        }

        private ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        #endregion
    }

    public class ParticleSystemRenderer : Renderer
    {
        [SerializeField]
        private float m_LengthScale = 2f;

        public float lengthScale
        {
            get { return m_LengthScale; }
            set { m_LengthScale = value; }
        }
    }
}
