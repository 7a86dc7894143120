using UnityEngine;

namespace JalriTec
{
// StateMachineBehaviours are components that can be added to a state.
// They allow you to implement logic that will execute whenever a state enters, exits, or idles (does neither).
	[SharedBetweenAnimators]
	public class DiveRollBehaviour : StateMachineBehaviour 
	{
		/// <summary>
		/// One instance is shared across all Animators, so no per-character state belongs here.
		/// </summary>
		override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			
		}
	}
}
