/*
 * Deletes a work group from the database in a fresh context. Remove attaches the detached entity
 * as Deleted, so only its key has to be set before SaveChanges issues the delete.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using cybetix.client.db;


namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class del
		{
			#region EntityModelAction

			public static async Task initAsync(db.workGroup Inc)
			{
				using (clientModel db = new clientModel())
				{
					db.workGroups.Remove(Inc);
					await db.SaveChangesAsync();
				}
			}

			public static void init(db.workGroup Inc)
			{
				using (clientModel db = new clientModel())
				{
					db.workGroups.Remove(Inc);
					db.SaveChanges();
				}
			}
			#endregion
		}
	}
}
