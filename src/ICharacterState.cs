using UnityEngine;

/// <summary>
/// A character state; BaseCharacter ends the old state before it starts the new one.
/// </summary>
public interface ICharacterState
{
	void OnStartState();
	void OnUpdateState();
	void OnEndState();
	void OnTriggerEnter(Collider other);
}
