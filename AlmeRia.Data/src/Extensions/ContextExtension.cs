/*
 * Marks one entity, or each entity in a list, as Detached in the DataBaseAccess context, so the
 * context stops tracking it and a later save ignores its changes.
 */
using AlmeRia.Data.Infrastructure.DataAccess;

namespace AlmeRia.Data.Extensions
{
    public static class ContextExtension
    {
        public static void DetachContext<TEntity>(this DataBaseAccess context, TEntity tEntity)
        {
            context.Entry(tEntity).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
        }

        public static void DetachContext<TEntity>(this DataBaseAccess context, List<TEntity> tEntitys) 
        {
            tEntitys.ForEach(tEntity => {
                context.Entry(tEntity).State = Microsoft.EntityFrameworkCore.EntityState.Detached;
            });
        }
    }
}
