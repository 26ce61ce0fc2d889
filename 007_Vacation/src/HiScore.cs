/*
 * One high-score entry: score, name and whether the player set it.
 */
namespace Vacation
{
    public struct HiScore
    {
        public int Score;
        public string Name;
        public bool IsPlayerScore;
    }
}
