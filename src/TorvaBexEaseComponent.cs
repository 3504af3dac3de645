using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
#if UNITY_EDITOR
using UnityEditor;
#endif 

/// <summary>
/// This class is responsible for easing transforms from one state into another.
/// You use this for moving, rotating, and scaling transforms over time. 
/// You can also map TorvaBexEasing values linearly to values that are not TorvaBexEasing. For example,
/// you can map 0 to 24 from a sprite opacity, or from 120 to 600 horizontal sorting order.
/// </summary>
public class TorvaBexEaseComponent : MonoBehaviour {
	
	public float Delay = 0f;

	[System.Serializable]
	public class FloatEaseEvent : UnityEvent<float> { }
	[HideInInspector]
	public FloatEaseEvent OnEase;

	public bool PlayOnAwake = false;
	public UnityEvent OnStart;
	[HideInInspector]
	public UnityEvent OnFinish;

	public List<EaseApplier> EaseAppliers;
	public List<TorvaBexEaseComponent> SubEaseComponents;

	public float Length = 1f;
	public AudioClip StartSound;
	public enum EasePlayType { None, Intro, Outro }
	public TorvaBexEasing.EaseType EaseType = TorvaBexEasing.EaseType.Linear;

	// Use this for initialization
	void Awake () {
		if(PlayOnAwake) {
			Play();
		}
	}

	public void Play() {
		StartCoroutine(Co_Ease());
	}

	public void Play(UnityAction onComplete) { 
		StartCoroutine(Co_Ease(onComplete));
	}

	IEnumerator Co_Ease(UnityAction onComplete = null) {
		//reset initial values
		JumpToStart();

		//wait for delay
		if(Delay > 0f) {
			yield return new WaitForSeconds(Delay);
		} else {
			yield return null;
		}

		//notify start listeners
		OnStart.Invoke();

		//Play clip
		AudioClipUtil.PlayClip(StartSound);

		//notify sub ease components that were started. Thus, when these sub components all finish, we'll finish
		int numSubsComplete = 0;
		foreach(TorvaBexEaseComponent subEaser in SubEaseComponents) {
			subEaser.Play(delegate() {
				numSubsComplete++;
			});
		}

		//wait one frame
		yield return null;

		//start easing
		//(subsease components will be running their routinges with our delta time)
		float t = Time.deltaTime;	//capture first delta
		float normalizedTime = 1f / (Length == 0 ? 0.0001f : Length);
		while (t < this.Length) {
			ApplyEase(normalizedTime * t);
			yield return null;
			t += Time.deltaTime;
		}

		//finish easing by applying last ease at t = 1f
		ApplyEase(1f);
		while(numSubsComplete < SubEaseComponents.Count) {
			yield return null;
		}

		//Call OnFinish Callbacks
		OnFinish.Invoke();
		if(onComplete != null) {
			onComplete(); //Call delegate
		}
	}

	/// <summary>
	/// Is overridden by each ease component that tweens a certain element. 
	/// Is called every frame.
	/// </summary>
	protected virtual void ApplyEase(float t) {
		float appliedValue = TorvaBexEasing.Ease(0f, 1f, t, EaseType);

		OnEase.Invoke (appliedValue);
		foreach(EaseApplier ease in EaseAppliers) { 
			ease.ApplyEase(appliedValue);
		}
	}

	public void JumpToStart() {
		ApplyEase (0f);
		foreach(TorvaBexEaseComponent easer in SubEaseComponents) {
			easer.JumpToStart();
		}
	}
}
