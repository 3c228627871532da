/*
 * Key bindings: Ok on Return or Space, Left on Left arrow or A, Right on Right arrow or D.
 */
using UnityEngine;
using InControl;

namespace RenvaTra.Modules.KungFurys
{
	public class KungFuryInput
	{
		public IInputControl Ok = new InputControl (KeyCode.Return, KeyCode.Space);
		public IInputControl Left = new InputControl (KeyCode.LeftArrow, KeyCode.A);
		public IInputControl Right = new InputControl (KeyCode.RightArrow, KeyCode.D);
	}
}
