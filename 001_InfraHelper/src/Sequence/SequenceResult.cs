/*
 * Outcome of a sequence step: complete, incomplete, or nothing to do.
 */
namespace Infra.Helper.Sequence
{
    public enum SequenceResult
    {
        Complete,
        Incomplete,
        NothingToDo
    }
}
