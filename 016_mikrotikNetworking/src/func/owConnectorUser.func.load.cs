/*
 * Reads user records straight from the database, using a new model context for each call. Lookups
 * return all records for a tgUserId, the first match or null for a GUID or Id, or the whole table.
 * byTGUserIdAsync awaits EF's ToListAsync, while the other Async methods run the synchronous query
 * on a thread-pool thread through Task.Run.
 */
using mikrotikNetworking.db;
using Microsoft.EntityFrameworkCore;

namespace mikrotikNetworking.func;

public partial class owConnectorUser
{
	public class load
	{
		#region LoadByGUIDLong

		/// <summary>
		/// Load items by user id
		/// </summary>
		/// <param name="value">User id</param>
		/// <returns>List</returns>
		public static async Task<List<db.owConnectorUser>> byTGUserIdAsync(long value)
		{
			var dbModel = new model();
			// Returns an empty list when no record has this tgUserId.
			List<db.owConnectorUser> data = await dbModel
												.owConnectorUsers
												.Where(w => w.tgUserId == value)
												.ToListAsync();
			return data;
		}

		#endregion

		#region LoadByGUIDString

		/// <summary>
		/// Load item by GUID
		/// </summary>
		/// <param name="value">GUID as string</param>
		/// <returns>ItemType>ItemType.Id</returns>
		public static db.owConnectorUser byValue(string value)
		{
			var dbModel = new model();
			// FirstOrDefault gives null when no GUID matches, and only one row is read.
			db.owConnectorUser data = dbModel
									  .owConnectorUsers
									  .Where(w => w.GUID == value)
									  .FirstOrDefault();
			return data;
		}

		/// <summary>
		/// Load item by GUID
		/// </summary>
		/// <param name="value">GUID as string</param>
		/// <returns>ItemType>ItemType.Id</returns>
		public static async Task<db.owConnectorUser> byValueAsync(string value)
		{
			// Runs the synchronous lookup on the thread pool, so the result and any exception
			// arrive through the awaited task.
			var task = Task.Run(() => { return byValue(value); });
			return await task;
		}
		#endregion

		#region LoadByIdInt

		/// <summary>
		/// Load item by Id
		/// [owConnectorUser.Id]
		/// </summary>
		/// <param name="incId"></param>
		/// <returns>owConnectorUser.Id</returns>
		public static db.owConnectorUser byId(long incId)
		{
			var dbModel = new model();
			var data = dbModel
						  .owConnectorUsers
						  .Where(w => w.Id == incId)
						  .FirstOrDefault();
			return data;
		}

		/// <summary>
		/// Load item by Id
		/// [owConnectorUser.Id]
		/// </summary>
		/// <param name="inc">Id of db.owConnectorUser</param>
		/// <returns>owConnectorUser.Id</returns>
		public static async Task<db.owConnectorUser> byIdAsync(long inc)
		{
			var task = Task.Run(() => { return byId(inc); });
			return await task;
		}
		#endregion //LoadByIdInt

		#region LoadAll
		/// <summary>
		/// Load all
		/// </summary>
		/// <returns>List</returns>
		public static List<db.owConnectorUser> all()
		{
			var dbModel = new model();
			// Loads the whole table into memory in one query.
			List<db.owConnectorUser> data = dbModel.owConnectorUsers.ToList();
			return data;
		}

		/// <summary>
		/// Load all
		/// </summary>
		/// <returns>List</returns>
		public static async Task<List<db.owConnectorUser>> allAsync()
		{
			var task = Task.Run(() => { return all(); });
			return await task;
		}
		#endregion

	} //End class load

} //End owConnectorUserfunc
