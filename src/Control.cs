/*
 * Input-facing base class: subclasses implement press, release and move callbacks and share an
 * enable flag that starts as true.
 */
using UnityEngine;

public abstract class Control : MonoBehaviour
{
	public abstract void OnPressed(Vector2 position);

	public abstract void OnRelease(Vector2 position);

	public abstract void OnMove(Vector2 beginPosition, Vector2 position);

	private bool __enable = true;

	public virtual void SetEnable(bool value)
	{
		this.__enable = value;
	}

	public virtual bool IsEnable()
	{
		return this.__enable;
	}
}
