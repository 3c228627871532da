/*
 * During validation, collects every AnimatorStateMachine below this object, inactive ones included
 * and any on this object excluded. It then forwards a state name to each one on request. The list
 * exists only after validation, and machines added later are not included.
 */
using System.Collections.Generic;
using UnityEngine;
using RenvaTra.ProgrammableValidation;
using RenvaTra.InCommon;
using RenvaTra.AnimatorStateMachines;

namespace RenvaTra.Modules.KungFurys
{
    public class AnimatorStateChanger : PVMonoBehaviour
    {

        private List<AnimatorStateMachine> asmChildren;

        protected override void OnValidation( OperationResultHandler pResultHandler )
        {
            asmChildren = new List<AnimatorStateMachine>();
            // Always get inactive otherwise it will filter out all BPM that are deactivated from the child list.
            var asmList = transform.GetComponentsInChildren<AnimatorStateMachine>( true );
            foreach ( AnimatorStateMachine asm in asmList )
            {
                // Skips a state machine on this object itself, so only descendants receive the
                // change.
                if ( asm.transform == transform )
                    continue;

                asmChildren.Add( asm );
            }
        } // OnValidation()

        public void TriggerStateChangeInChildren( string state )
        {
            foreach ( AnimatorStateMachine BPM in asmChildren )
            {
                BPM.ChangeState( state );
            }
        } // TriggerStateChangeInChildren()
    }
}
