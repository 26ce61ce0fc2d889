namespace AdventureLib
{
	/// <summary>
	/// What a BehavingActor does on its own. Sleepy and Stand have no behaviour of their own: the
	/// actor stays where it is until something gives it another.
	/// </summary>
	public enum EActorBehavior
	{
		StayPut,
		Wander,
		FindObject,
		FollowAndTalk,
		AvoidObejct,
		Custom,
		Sleepy,
		Stand
	}

	/// <summary>How the action context shows which input does what.</summary>
	public enum EActionContextDisplayType
	{
		Keyboard,
		GamePad,
		Touch
	}
}
