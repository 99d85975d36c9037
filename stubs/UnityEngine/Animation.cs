// Stand-in for Unity's Animator, Animation and ParticleSystem: they animate nothing (a particle system keeps its shape's position).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void SetBool(string name, bool value)
        {
        }

        public void Update(float deltaTime)
        {
        }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play()
        {
            return true;
        }
    }

    public sealed class ParticleSystem : Component
    {
        private Vector3 m_ShapePosition;

        public struct ShapeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal ShapeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            /// <summary>Writes through to the particle system, as Unity's module does.</summary>
            public Vector3 position
            {
                get { return m_ParticleSystem.m_ShapePosition; }
                set { m_ParticleSystem.m_ShapePosition = value; }
            }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
