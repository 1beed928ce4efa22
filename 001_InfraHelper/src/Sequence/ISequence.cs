namespace Infra.Helper.Sequence
{
    /// <summary>
    /// An object whose UID properties SequenceUtil fills
    /// </summary>
    public interface ISequence
    {
    }
}
