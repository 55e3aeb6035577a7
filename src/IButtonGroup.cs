/*
 * Declares storing an Action, a parameterless request call, and AllInitialize.
 */
using System;

public interface IButtonGroup {

	void SetPullAnimation(Action _method);

	void RequestPullAnimation();

	void AllInitialize();
}
