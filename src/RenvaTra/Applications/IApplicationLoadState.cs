/*
 * A state that starts loading, given the chain reaction to use and the application state to move
 * to next.
 */
using UnityEngine;

using RenvaTra;
using RenvaTra.Globalization;
using RenvaTra.ChainReactions;
using RenvaTra.InCommon;

namespace RenvaTra.Applications
{
	public interface IApplicationLoadState
	{
		void BeginLoad(ChainReaction pChainReaction, IApplicationState pNextState);
	}

}
