/// <summary>
/// A restartable effect that fires once a trigger height is reached and reports whether it has
/// already fired.
/// </summary>
public interface IEmbellishment : IRestartable
{
	float TriggerHeight
	{
		get;
	}

	void Trigger();

	bool IsTriggered
	{
		get;
	}
}
