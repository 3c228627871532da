/*
 * On Start, plays "#trigger" on its AnimatorStateMachine and destroys its own GameObject when that
 * state completes; the reference is cached during validation.
 */
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;

namespace RenvaTra.Modules.KungFurys
{
    public class EffectPrefab : PVMonoBehaviour
    {
        public AnimatorStateMachine animatorStateMachine;

        protected override void OnValidation(OperationResultHandler pResultHandler)
        {
            animatorStateMachine = GetElement<AnimatorStateMachine>();
        }

        private void Start()
        {
            animatorStateMachine.ChangeState("#trigger", () => Destroy(gameObject));
        }
    }
}
