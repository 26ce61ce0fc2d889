/*
 * Contract for objects that react when a room object scares them.
 */
using AdventureLib;

namespace Candy
{
	public interface IScarableEntity
	{
		void Scare(RoomObject scaringEntity);
	}
}
