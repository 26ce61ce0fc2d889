namespace AdventureLib
{
	/// <summary>
	/// What a BehavingActor does on its own. Sleepy and Stand have no behaviour of their own: the
	/// actor stays where it is until something gives it another. Custom, the default, leaves
	/// movement and animation to the actor's own code (the café's cook).
	/// </summary>
	public enum EActorBehavior
	{
		Custom,
		StayPut,
		Wander,
		FindObject,
		FollowAndTalk,
		AvoidObejct,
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
