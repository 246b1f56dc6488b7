/*
 * Base for components that animate between shown and hidden. Show and Hide set the desired state,
 * enable the component and call the subclass's OnShow or OnHide. Each LateUpdate takes the current
 * state from Refresh; once it matches the desired state, the component disables itself and
 * deactivates the object if hidden. SetState jumps to a state without animation.
 */
using UnityEngine;

public abstract class InOutAnimationController : MonoBehaviour
{
	public bool reShow;

	public enum States
	{
		TransitioningToShowing,
		Showing,
		TransitioningToHidden,
		Hidden
	}

	private States initialState = States.Hidden;
	private States currentState = States.Hidden;

	public States InitialState {
		get {
			return initialState;
		}
		set {
			initialState = value;
		}
	}
	public States CurrentState {
		get {
			return currentState;
		}
	}

	private States desiredState = States.Hidden;
	protected States DesiredState {
		get {
			return desiredState;
		}
	}

	public bool IsShowing()
	{
		return desiredState == States.Showing || desiredState == States.TransitioningToShowing;
	}

	public bool IsHiding()
	{
		return desiredState == States.Hidden || desiredState == States.TransitioningToHidden;
	}

	void Start()
	{
		// If an earlier Show made the states differ, this is skipped so that transition continues;
		// otherwise the initial state is applied and the component goes idle.
		if (CurrentState == DesiredState)
		{
			currentState = initialState;
			desiredState = initialState;
			enabled = false;
		}

		Init();
	}

	/// <summary>
	/// Sets current state without any animation
	/// </summary>
	/// <param name="state">State.</param>
	public void SetState(States state)
	{
		currentState = state;
		desiredState = state;
		initialState = state;
		switch(state)
		{
			case States.Showing:
				gameObject.SetActive(true);
				break;
			case States.Hidden:
				gameObject.SetActive(false);
				break;
		}
	}

	public void Show()
	{
		desiredState = States.Showing;
		// With reShow set, Show calls OnShow again even when already showing.
		if (!reShow && CurrentState == DesiredState)
			return;
		enabled = true;
		gameObject.SetActive(true);
		OnShow();
	}

	public void Hide()
	{
		desiredState = States.Hidden;
		if (CurrentState == DesiredState)
			return;
		enabled = true;
		OnHide();
	}

	void LateUpdate()
	{
		currentState = Refresh();
		if (CurrentState == DesiredState)
		{
			enabled = false;
			if (CurrentState == States.Hidden)
			{
				gameObject.SetActive(false);
			}
		}
	}

	protected abstract void Init();
	protected abstract void OnShow();
	protected abstract void OnHide();
	protected abstract States Refresh();
}
