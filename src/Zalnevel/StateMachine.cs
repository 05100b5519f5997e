/*
 * Drives an owner MonoBehaviour through State objects: each Update runs the global state, then the
 * current one, and ChangeState calls Exit on the old state before the new one gets its Target and
 * Enter.
 */
namespace Zalnevel
{
    /// <summary>
    /// 状态机：全局状态和当前状态每帧执行，切换时先退出旧状态再进入新状态
    /// </summary>
    public class StateMachine<entity_type> where entity_type : UnityEngine.MonoBehaviour
    {
        private entity_type m_Owner;
        private State<entity_type> m_CurrentState;
        private State<entity_type> m_GlobalState;

        public StateMachine(entity_type owner)
        {
            m_Owner = owner;
        }

        public State<entity_type> CurrentState
        {
            get { return m_CurrentState; }
        }

        /// <summary>
        /// Does not call Exit on the previous state, so it suits setting the first state; null
        /// leaves the machine with no current state.
        /// </summary>
        public void SetCurrentState(State<entity_type> state)
        {
            m_CurrentState = state;
            if (m_CurrentState != null)
            {
                m_CurrentState.Target = m_Owner;
                m_CurrentState.Enter(m_Owner);
            }
        }

        public void SetGlobalState(State<entity_type> state)
        {
            // The global state gets neither Target nor Enter here.
            m_GlobalState = state;
        }

        public void Update()
        {
            if (m_GlobalState != null)
            {
                m_GlobalState.Execute(m_Owner);
            }
            if (m_CurrentState != null)
            {
                m_CurrentState.Execute(m_Owner);
            }
        }

        public void ChangeState(State<entity_type> newState)
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.Exit(m_Owner);
            }
            SetCurrentState(newState);
        }
    }
}
