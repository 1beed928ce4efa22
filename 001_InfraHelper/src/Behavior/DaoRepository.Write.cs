/*
 * Writes a DTO to the database. Each method copies the DTO onto a new entity of type E with
 * Utility.InjectFrom. It then passes that entity to the shared objDBContext to add, attach a copy
 * of, or delete, and calls SaveChanges at once, so each call is its own commit.
 */
using Telerik.OpenAccess;
using Infra.Helper.Common;

namespace Infra.Helper.Behavior
{
    public abstract partial class DaoRepository<C, E, D> where C : OpenAccessContext, new() where E : new() where D : new()
    {
        public virtual void Create(D Dto)
        {
            objDBContext.Add(Utility.InjectFrom<E>(Dto));
            objDBContext.SaveChanges();
        }

        public virtual void Update(D Dto)
        {
            objDBContext.AttachCopy(Utility.InjectFrom<E>(Dto));
            objDBContext.SaveChanges();
        }

        public virtual void Delete(D Dto)
        {
            objDBContext.Delete(Utility.InjectFrom<E>(Dto));
            objDBContext.SaveChanges();
        }
    }
}
