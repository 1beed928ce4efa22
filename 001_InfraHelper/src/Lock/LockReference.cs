namespace Infra.Helper.Lock
{
    /// <summary>
    /// A program's lock settings, read from the lock reference file
    /// </summary>
    public class LockReference
    {
        public LockReference(long ProgramUid)
        {
            this.ProgramUid = ProgramUid;
        }

        public long ProgramUid { get; private set; }

        public string ProgramName { get; set; }

        public int ElapsedTime { get; set; }

        public string PkgName { get; set; }
    }
}
