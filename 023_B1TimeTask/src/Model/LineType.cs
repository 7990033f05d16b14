/*
 * Line kinds numbered from 1, so 0 has no name.
 */
namespace B1TimeTask.Model
{
    public enum LineType
    {
        Time = 1, Transport, TransportTime
    }
}
