/*
 * Destroys its game object timeToLive seconds after Start through a delayed call, then raises
 * OnDestroyed, which starts as an empty delegate.
 */
using System;
using PrisaLin;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	[SerializeField]
	public float timeToLive;
	private static Action sharedCallback;
	public Action OnDestroyed = () => { };

	void Start()
	{
		Invoke ("DoDestroy", timeToLive);
	}

	private void DoDestroy()
	{
		UnityUtils.Destroy(gameObject, false);
		OnDestroyed();
	}
}
