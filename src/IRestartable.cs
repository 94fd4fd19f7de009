/*
 * Anything that can be reset to its starting state through Restart.
 */
using UnityEngine;

public interface IRestartable
{
	void Restart();
}
