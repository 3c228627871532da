/*
 * State machine state with Begin, Update, FixedUpdate and End hooks and a pause notification. It
 * also has a write-only ChangeState action.
 */
using System;

namespace RenvaTra.InCommon.StateMachines
{
    public interface IState
    {
        Action<IState> ChangeState { set; }

        void Begin();
        void Update();
        void FixedUpdate();
        void End();

        void OnApplicationPaused(bool pPaused);
    }
}
