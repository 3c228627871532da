/*
 * An application state machine state that can also be preloaded. PreloadRoutine returns its work
 * as an enumerable to step through, and hasBeenPreloaded is a settable flag for whether that work
 * has been done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TimelineItemCache = System.Collections.Generic.Dictionary<string, UnityEngine.GameObject>;
using RenvaTra.InCommon;
using RenvaTra.InCommon.StateMachines;

namespace RenvaTra.Applications
{
	public interface IApplicationState : IState
	{
		bool							hasBeenPreloaded { get; set; }

		IEnumerable						PreloadRoutine();
	}

}
