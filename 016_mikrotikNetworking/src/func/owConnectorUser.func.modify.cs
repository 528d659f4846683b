/*
 * Saves an existing user record by attaching it to a new model context as Modified, so SaveChanges
 * writes every column of the row with the record's key; a key that matches no row makes
 * SaveChanges throw a concurrency exception.
 */
using mikrotikNetworking.db;
using Microsoft.EntityFrameworkCore;

namespace mikrotikNetworking.func;

public partial class owConnectorUser
{
	/// <summary>
	///     Modify ItemType
	/// </summary>
	public class modify
	{
		/// <summary>
		///     Modify ItemType
		/// </summary>
		/// <param name="Inc">Modify ItemType</param>
		public static void init(db.owConnectorUser Inc)
		{
			var dbModel = new model();
			if (dbModel is null)
				return;

			dbModel.Entry(Inc).State = EntityState.Modified;

			dbModel.SaveChanges();
		}
	}
}
