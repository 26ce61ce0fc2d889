/*
 * Links objects in a KarateRoom chain and reports high or low blocking.
 */
namespace Vacation
{
    public interface IRoomObject
    {
        IRoomObject PreviousObject { get; set; }
        IRoomObject NextObject { get; set; }

        bool BlocksHigh { get; }
        bool BlocksLow { get; }

        void SetRoom(KarateRoom room);
    }
}
