/*
 * Base of every screen: Back closes the top screen, AnimateOut and ReFocus switch the object off
 * and on, and AnimateIn clears backButtonBlocked so Escape works again.
 */
using UnityEngine;
using System.Collections;

public class ScreenInstance : MonoBehaviour {
	public NavigationManager.ScreenType screenType;
	public bool backButtonBlocked;

	public virtual IEnumerator Back() {
		NavigationManager.Instance.CloseScreen();
		yield break;
	}

	public virtual void Initialize() { }

	public virtual void AnimateIn(float delay) {
		backButtonBlocked = false;
	}

	public virtual void AnimateOut(float delay) {
		gameObject.SetActive(false);
	}

	public virtual void ReFocus(float delay) {
		gameObject.SetActive(true);
	}
}
