/*
 * Game start contract with a Start method and StartEvent.
 */
using System;

namespace PrisaLin
{
	public interface IStartGame
	{
		event EventHandler StartEvent;
		void Start();
	}
}
