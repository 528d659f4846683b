/*
 * These helpers mirror the address helpers for the blocked-domain table, with one database context
 * per call. initNew adds a timestamped domain only if exists.byHost finds no row with that
 * address. modify overwrites a stored row from the passed entity, and del removes the row whose
 * key matches. load fetches by id or counts rows for an address, and the async wrappers run the
 * synchronous versions through Task.Run.
 */
using itLib.db;
using Microsoft.EntityFrameworkCore;

namespace itLib.func;

public class blockDomain
{
    /// <summary>
    /// One empty entity that every caller of this class shares.
    /// </summary>
    public static itLib.db.blockDomain dataFromSelector = new();
    
    public class func
    {
        public static void initNew(string host)
        {
            var item = new itLib.db.blockDomain
            {
                timeStamp = DateTime.Now,
                address = host
            };

            // The existence check and the insert each open their own context.
            if (!exists.byHost(host)) @add.init(item);
        }
    }

    public class modify
    {
        public static async Task<bool> initAsync(itLib.db.blockDomain Inc)
        {
            return await Task.Run(() => init(Inc));
        }

        public static bool init(itLib.db.blockDomain Inc)
        {
            var cnt = db.func.load.context();
            // A missing context returns false before anything is saved.
            if (cnt is null) return false;

            // All properties of Inc are written back, so any field the caller left unset
            // overwrites the stored value.
            cnt.Entry(Inc).State = EntityState.Modified;
            cnt.SaveChanges();

            return true;
        }
    }

    public class del
    {
        /// <summary>
        ///     DANGEROUS!
        /// </summary>
        public static async Task initAsync(itLib.db.blockDomain Inc)
        {
            await using var cnt = new model();
            // The entity only needs its key set, because Remove attaches it as Deleted.
            cnt.blockDomains.Remove(Inc);
            await cnt.SaveChangesAsync();
        }

        /// <summary>
        ///     DANGEROUS!
        /// </summary>
        public static void init(itLib.db.blockDomain Inc)
        {
            using var cnt = new model();
            cnt.blockDomains.Remove(Inc);
            cnt.SaveChanges();
        }
    }

    public class exists
    {
        public static bool byId(long inc)
        {
            using var cnt = new model();
            return cnt.blockDomains.Any(e => e.Id == inc);
        }

        public static bool byHost(string inc)
        {
            using var cnt = new model();
            return cnt.blockDomains.Any(e => e.address == inc);
        }
    }

    public class add
    {
        public static itLib.db.blockDomain init(itLib.db.blockDomain inc)
        {
            // Adding through the initializer marks inc as Added, and SaveChanges inserts it.
            using var cnt = new model { blockDomains = { inc } };
            cnt.SaveChanges();
            return inc;
        }
    }

    public class load
    {
        public static itLib.db.blockDomain? byId(long incId)
        {
            var q = db.func.load.context();
            // Yields null when no context exists or no id matches.
            return q?.blockDomains.Where(w => w.Id == incId).FirstOrDefault();
        }


        public static async Task<itLib.db.blockDomain?> byIdAsync(long incId)
        {
            return await Task.Run(() => byId(incId));
        }

        public static long all(string address)
        {
            var q = db.func.load.context();
            // Returns 0 both when nothing matches and when no context is available.
            return q?.blockDomains.Where(w => w.address == address).Count() ?? 0;
        }
    }
}
