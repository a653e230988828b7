/*
 * Selects whether a trial resize grows or shrinks the tracked area.
 */
namespace Tracker.Enumerations
{
    public enum AdaptationType { Expand, Reduce }
}
