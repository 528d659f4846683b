/*
 * Static helpers keep the blocked-address table, and each call opens its own database context.
 * func.initNew stamps a new entry with local time and passes it to add only when exists.byHost
 * finds no row with that address. modify and del write a caller-supplied entity back, and load
 * reads by id or counts by address. The async variants run the synchronous method on a thread-pool
 * task.
 */
using itLib.db;
using Microsoft.EntityFrameworkCore;

namespace itLib.func;

public class blockAddressBook
{
    /// <summary>
    /// A single empty entity that is created once and shared by every caller.
    /// </summary>
    public static itLib.db.blockAddressBook dataFromSelector = new();

    public class func
    {
        public static void initNew(string host)
        {
            var item = new itLib.db.blockAddressBook
            {
                timeStamp = DateTime.Now,
                address = host
            };

            // When the host is already present, the item is built but nothing is saved.
            if (!exists.byHost(host)) @add.init(item);
        }
    }

    public class modify
    {
        public static async Task<bool> initAsync(itLib.db.blockAddressBook Inc)
        {
            return await Task.Run(() => init(Inc));
        }

        public static bool init(itLib.db.blockAddressBook Inc)
        {
            var cnt = db.func.load.context();
            // Without a context nothing is written, and the caller gets false.
            if (cnt is null) return false;

            // Marking the whole entity Modified makes SaveChanges write every column from Inc,
            // matched by its Id, without loading the row first.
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
        public static async Task initAsync(itLib.db.blockAddressBook Inc)
        {
            await using var cnt = new model();
            // Remove attaches Inc to this fresh context as Deleted, so only its key has to match a
            // stored row.
            cnt.blockAddressBooks.Remove(Inc);
            await cnt.SaveChangesAsync();
        }

        /// <summary>
        ///     DANGEROUS!
        /// </summary>
        public static void init(itLib.db.blockAddressBook Inc)
        {
            using var cnt = new model();
            cnt.blockAddressBooks.Remove(Inc);
            cnt.SaveChanges();
        }
    }

    public class exists
    {
        public static bool byId(long inc)
        {
            using var cnt = new model();
            return cnt.blockAddressBooks.Any(e => e.Id == inc);
        }

        public static bool byHost(string inc)
        {
            using var cnt = new model();
            return cnt.blockAddressBooks.Any(e => e.address == inc);
        }
    }

    public class add
    {
        public static itLib.db.blockAddressBook init(itLib.db.blockAddressBook inc)
        {
            // The collection initializer calls Add on the set, which marks inc as Added before
            // SaveChanges inserts it.
            using var cnt = new model { blockAddressBooks = { inc } };
            cnt.SaveChanges();
            return inc;
        }
    }

    public class load
    {
        public static itLib.db.blockAddressBook? byId(long incId)
        {
            var q = db.func.load.context();
            // Returns null when no context is available or no row has this id.
            return q?.blockAddressBooks.Where(w => w.Id == incId).FirstOrDefault();
        }


        public static async Task<itLib.db.blockAddressBook?> byIdAsync(long incId)
        {
            return await Task.Run(() => byId(incId));
        }

        public static long all(string address)
        {
            var q = db.func.load.context();
            // Counts rows whose address matches exactly, and gives 0 when there is no context.
            return q?.blockAddressBooks.Where(w => w.address == address).Count() ?? 0;
        }
    }
}
