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
            public float constantMin;
            public float constantMax;

            public MinMaxCurve(float constant)
            {
                constantMin = constant;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                constantMin = min;
                constantMax = max;
            }

            public float constant
            {
                get { return constantMax; }
                set
                {
                    constantMin = value;
                    constantMax = value;
                }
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

            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public bool playOnAwake { get { return m_System.m_PlayOnAwake; } set { m_System.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return m_System.m_StartLifetime; } set { m_System.m_StartLifetime = value; } }
            public MinMaxCurve startSize { get { return m_System.m_StartSize; } set { m_System.m_StartSize = value; } }
            public MinMaxCurve startSpeed { get { return m_System.m_StartSpeed; } set { m_System.m_StartSpeed = value; } }
            public MinMaxCurve startRotation { get { return m_System.m_StartRotation; } set { m_System.m_StartRotation = value; } }
            public Color startColor { get { return m_System.m_StartColor; } set { m_System.m_StartColor = value; } }
            public int maxParticles { get { return m_System.m_MaxParticles; } set { m_System.m_MaxParticles = value; } }
            public float simulationSpeed { get { return m_System.m_SimulationSpeed; } set { m_System.m_SimulationSpeed = value; } }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.m_RateOverTime; } set { m_System.m_RateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem m_System;

            internal ShapeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_ShapeEnabled; } set { m_System.m_ShapeEnabled = value; } }
            public float arc { get { return m_System.m_ShapeArc; } set { m_System.m_ShapeArc = value; } }
            public float radius { get { return m_System.m_ShapeRadius; } set { m_System.m_ShapeRadius = value; } }
        }

        public struct TextureSheetAnimationModule
        {
            private readonly ParticleSystem m_System;

            internal TextureSheetAnimationModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_SheetEnabled; } set { m_System.m_SheetEnabled = value; } }
            public int cycleCount { get { return m_System.m_SheetCycleCount; } set { m_System.m_SheetCycleCount = value; } }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_System;

            internal VelocityOverLifetimeModule(ParticleSystem system) { m_System = system; }

            public bool enabled { get { return m_System.m_VelocityEnabled; } set { m_System.m_VelocityEnabled = value; } }
            public MinMaxCurve x { get { return m_System.m_VelocityX; } set { m_System.m_VelocityX = value; } }
            public MinMaxCurve y { get { return m_System.m_VelocityY; } set { m_System.m_VelocityY = value; } }
            public MinMaxCurve z { get { return m_System.m_VelocityZ; } set { m_System.m_VelocityZ = value; } }
        }

        #endregion

        #region Members

        [SerializeField] private float m_Duration = 5f;
        [SerializeField] private bool m_Loop = true;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        [SerializeField] private MinMaxCurve m_StartSize = new MinMaxCurve(1f);
        [SerializeField] private MinMaxCurve m_StartSpeed = new MinMaxCurve(5f);
        [SerializeField] private MinMaxCurve m_StartRotation = new MinMaxCurve(0f);
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private int m_MaxParticles = 1000;
        [SerializeField] private float m_SimulationSpeed = 1f;
        [SerializeField] private bool m_EmissionEnabled = true;
        [SerializeField] private MinMaxCurve m_RateOverTime = new MinMaxCurve(10f);
        [SerializeField] private bool m_ShapeEnabled = true;
        [SerializeField] private float m_ShapeArc = 360f;
        [SerializeField] private float m_ShapeRadius = 1f;
        [SerializeField] private bool m_SheetEnabled;
        [SerializeField] private int m_SheetCycleCount = 1;
        [SerializeField] private bool m_VelocityEnabled;
        [SerializeField] private MinMaxCurve m_VelocityX;
        [SerializeField] private MinMaxCurve m_VelocityY;
        [SerializeField] private MinMaxCurve m_VelocityZ;

        // Set once Play or Stop has been called; until then a play-on-awake system that loops counts as playing
        // while its GameObject is active.
        [System.NonSerialized] private bool m_Controlled;
        [System.NonSerialized] private bool m_Playing;
        [System.NonSerialized] private bool m_Paused;
        [System.NonSerialized] private float m_PlayStart;
        [System.NonSerialized] private float m_PausedElapsed;

        #endregion

        #region Properties

        public MainModule main { get { return new MainModule(this); } }

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public ShapeModule shape { get { return new ShapeModule(this); } }

        public TextureSheetAnimationModule textureSheetAnimation { get { return new TextureSheetAnimationModule(this); } }

        public VelocityOverLifetimeModule velocityOverLifetime { get { return new VelocityOverLifetimeModule(this); } }

        // The engine's older direct settings, the same values as the main module's.
        public float duration { get { return m_Duration; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float startLifetime { get { return m_StartLifetime.constantMax; } set { m_StartLifetime = value; } }
        public float startSize { get { return m_StartSize.constantMax; } set { m_StartSize = value; } }
        public float startSpeed { get { return m_StartSpeed.constantMax; } set { m_StartSpeed = value; } }
        public float startRotation { get { return m_StartRotation.constantMax; } set { m_StartRotation = value; } }
        public int maxParticles { get { return m_MaxParticles; } set { m_MaxParticles = value; } }

        public bool isPlaying
        {
            get
            {
                if (!m_Controlled)
                {
                    return m_PlayOnAwake && m_Loop && gameObject.activeInHierarchy;
                }
                return m_Playing && !m_Paused && (m_Loop || Elapsed() < m_Duration);
            }
        }

        public bool isPaused { get { return m_Controlled && m_Playing && m_Paused; } }

        public bool isStopped { get { return !isPlaying && !isPaused; } }

        public int particleCount { get { return 0; } }

        #endregion

        #region Public Methods

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (!(system.m_Controlled && system.m_Playing && !system.m_Paused && system.isPlaying))
                {
                    system.m_PlayStart = system.m_Paused ? Time.time - system.m_PausedElapsed : Time.time;
                }
                system.m_Controlled = true;
                system.m_Playing = true;
                system.m_Paused = false;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                system.m_Controlled = true;
                system.m_Playing = false;
                system.m_Paused = false;
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem system in Systems(withChildren))
            {
                if (system.isPlaying)
                {
                    system.m_PausedElapsed = system.Elapsed();
                    system.m_Controlled = true;
                    system.m_Paused = true;
                }
            }
        }

        /// <summary>Removes the live particles; the stand-in has none.</summary>
        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
        }

        public bool IsAlive() { return isPlaying; }

        public bool IsAlive(bool withChildren) { return isPlaying; }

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

        [SerializeField]
        private float m_VelocityScale;

        public float lengthScale
        {
            get { return m_LengthScale; }
            set { m_LengthScale = value; }
        }

        public float velocityScale
        {
            get { return m_VelocityScale; }
            set { m_VelocityScale = value; }
        }
    }
}
