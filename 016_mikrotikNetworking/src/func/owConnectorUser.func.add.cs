/*
 * Inserts a new user record through a fresh model context and saves it at once. Both methods
 * return the same instance that was passed in, which after saving carries any keys the database
 * generated.
 */
using mikrotikNetworking.db;

namespace mikrotikNetworking.func;

public partial class owConnectorUser
{
	/// <summary>
	///     Add new ItemType
	/// </summary>
	public class add
	{
		/// <summary>
		///     Add new ItemType
		/// </summary>
		/// <param name="inc">New ItemType</param>
		/// <returns>Seted ItemType</returns>
		public static db.owConnectorUser init(db.owConnectorUser inc)
		{
			using var dbModel = new model();
			dbModel.owConnectorUsers.Add(inc);
			dbModel.SaveChanges();

			return inc;
		}

		/// <summary>
		///     Add new ItemType Async
		/// </summary>
		/// <param name="inc">New ItemType</param>
		/// <returns>Seted ItemType</returns>
		public static async Task<db.owConnectorUser> initAsync(db.owConnectorUser inc)
		{
			using var dbModel = new model();
			dbModel.owConnectorUsers.Add(inc);
			await dbModel.SaveChangesAsync();

			return inc;
		}
	}
}
