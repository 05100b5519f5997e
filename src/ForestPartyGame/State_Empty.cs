/*
 * A pass-through state. On its first Execute it reduces DuraTime by the frame time and immediately
 * switches the owner to the state held in next. For that reason, next must be set before this
 * state is entered.
 */
using UnityEngine;
namespace ForestPartyGame
{
    public class State_Empty : State<SystemControl>
    {
        private static State_Empty Instance;

        public State<SystemControl> next;

        public static State_Empty GetInstance()
        {
            if (Instance == null)
            {
                Instance = new State_Empty();
            }

            return Instance;
        }

        public override void Enter(SystemControl entity_Type)
        {

        }

        public override void Execute(SystemControl entity_Type)
        {
            DuraTime -= Time.deltaTime;
            entity_Type.ChangeState(next);
        }

        public override void Exit(SystemControl entity_Type)
        {
            DuraTime = 0;
        }
    }
}
