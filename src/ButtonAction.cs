using UnityEngine;

/// <summary>
/// A message to send later: a popup's Yes/OK button sends method to target, with the parameter when
/// there is one.
/// </summary>
public class ButtonAction {
	GameObject target;
	string method;
	object parameter;

	public void Init(GameObject target, string method, object parameter) {
		this.target = target;
		this.method = method;
		this.parameter = parameter;
	}

	public void Send() {
		target.SendMessage(method, parameter);
	}
}
