/*
 * Holds the start and end key indices bounding a track's playable part.
 */
namespace Zalnevel
{
    public class TrackEdit
    {
        public int StartKey;
        public int EndKey;

        public TrackEdit(int _StartKey, int _EndKey)
        {
            StartKey = _StartKey;
            EndKey = _EndKey;
        }
    }
}
