namespace Brivabex.Physics
{
    /// <summary>
    /// A ray's hit on an actor. A default instance has a null Actor, which callers read as a miss.
    /// </summary>
    public struct RaycastHit
    {
        private RaycastInput m_input;
        private RaycastOutput m_output;
        private Actor m_actor;

        internal RaycastHit(RaycastInput input, RaycastOutput output, Actor actor)
        {
            m_input = input;
            m_output = output;
            m_actor = actor;
        }

        public Actor Actor { get { return m_actor; } }
        /// <summary>
        /// 0 at the origin, 1 at origin plus direction.
        /// </summary>
        public float Fraction { get { return m_output.Fraction; } }
        public Vector2D Point { get { return m_input.Origin + m_input.Direction * m_output.Fraction; } }
        public Vector2D Normal { get { return m_output.Normal; } }
        public float Distance { get { return m_output.Fraction * m_input.Direction.Length(); } }
    }
}
