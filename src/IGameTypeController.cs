/*
 * Contract for a restartable game mode that exposes its players, game-over state and highest stack
 * height, and hands out and takes back GameObjects.
 */
using UnityEngine;

public interface IGameTypeController : IRestartable
{
	PlayerController[] PlayerControllers
	{
		get;
	}

	PlayerController PlayerController
	{
		get;
	}

	bool IsGameOver
	{
		get;
	}

	float HighestStackHeight
	{
		get;
	}

	GameObject GetNewObject();

	void ReturnObject(GameObject objectToReturn);
}
