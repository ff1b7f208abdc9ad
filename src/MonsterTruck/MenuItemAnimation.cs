/*
 * Animates one item between a start and an end pose using the _Spawn timing. The spawn combination
 * chooses which move, rotate and scale tweens run. Only the last tween in each branch gets
 * AnimationComplete, so only that one reports back through OnCompleteObjectAnimation. Fades run
 * alongside without a callback. With None, no tween runs and completion is reported one frame
 * later.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
namespace MonsterTruck{
	public class MenuItemAnimation : MonoBehaviour {
		
		public delegate void OnCompleteAnimation();
		
		/// <summary>
		/// Assigned by GUIItemsHandler. It is invoked by AnimationComplete or CallForNextFrame.
		/// </summary>
		public OnCompleteAnimation OnCompleteObjectAnimation;
		
		 public Vector3 _StartPosition;
		 public Vector3 _StartScale;
		 public Vector3 _StartRotation;
		
		 public Vector3 _EndPosition;
		 public Vector3 _EndScale;
		 public Vector3 _EndRotation;
	
		public AnimationParam _Trans = new AnimationParam();
		public AnimationParam _Rotate = new AnimationParam();
		public AnimationParam _Scale = new AnimationParam();
		public AnimationParam _Spawn = new AnimationParam();
		
		public bool _FadeIn;
		public bool _FadeOut;
		
		public bool _SpawnAnimation = true;
		
		public bool _SequenceAnimation;
		
		public SpawnCombination _SpawnCombination;
		public SequenceCombination _SequenceCombination;
		
		
		public void StartAnimation()
		{
			StartSpawnAnimation(_SpawnCombination);
		}
		
		public void StartSpawnAnimation(SpawnCombination comb)
		{
			// Fades reuse the _Spawn timing and pass no callback, so they never report completion.
			// If both flags are set, both fades start.
			if(_FadeIn)FadeIn(_Spawn,null);
			if(_FadeOut)FadeOut(_Spawn,null);
			switch(comb)
			{
				case SpawnCombination.TRS:
					Move(_Spawn,null);
					Rotate(_Spawn,null);
					Scale(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.RS:
					Rotate(_Spawn,null);
					Scale(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.TR:
					Move(_Spawn,null);
					Rotate(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.TS:
					Move(_Spawn,null);
					Scale(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.T:
					Move(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.R:
					Rotate(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.S:
					Scale(_Spawn,AnimationComplete);
					break;
				case SpawnCombination.None:
						// StartCoroutine needs an active object, so an inactive item reports
						// nothing here.
						if(gameObject.activeSelf){
							StartCoroutine(CallForNextFrame());
						}
					break;
			}
		}
		private void Move(AnimationParam anim,RTS.CallBack call)
		{
            Animations.Move(gameObject, _StartPosition, _EndPosition, anim._Duration, anim._Delay, false, anim._easeEffect, anim._RepeatCount, false, anim._PingPong, call);
		}
		
		private void Scale(AnimationParam anim,RTS.CallBack call)
		{
            Animations.Scale(gameObject, _StartScale, _EndScale, anim._Duration, anim._Delay, anim._easeEffect, anim._RepeatCount, false, anim._PingPong, call);
		}
		
		private void Rotate(AnimationParam anim,RTS.CallBack call)
		{
            Animations.Rotate(gameObject, _StartRotation, _EndRotation, anim._Duration, anim._Delay, anim._easeEffect, anim._RepeatCount, false, anim._PingPong, call);
		}
		
		/// <summary>
		/// Fades the item from 0 to 1, and FadeOut runs the reverse.
		/// </summary>
		private void FadeIn(AnimationParam anim,ValueChanger.CallBack call)
		{
            Animations.Fade(gameObject, 0.0f, 1.0f, anim._Duration, anim._Delay, anim._easeEffect, anim._RepeatCount, false, anim._PingPong, call);
		}
		
		private void SetInitialMaterial()
		{
		}
		
		private void FadeOut(AnimationParam anim, ValueChanger.CallBack call)
		{
            Animations.Fade(gameObject, 1.0f, 0.0f, anim._Duration, anim._Delay, anim._easeEffect, anim._RepeatCount, false, anim._PingPong, call);
		}
		
		
		public void AnimationComplete()
		{
			OnCompleteObjectAnimation();
		}
		
		
		/// <summary>
		/// The one-frame wait matters for the handler's loop. If this were synchronous, the first
		/// item would report while _NoOfActiveObject is still 1, settling the screen before the
		/// rest are counted.
		/// </summary>
		private IEnumerator CallForNextFrame()
		{
			yield return null;	
			OnCompleteObjectAnimation();
		}
	}
}
