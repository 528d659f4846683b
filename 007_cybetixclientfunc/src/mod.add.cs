/*
 * Inserts a work group into the database through a short-lived clientModel context, in async and
 * blocking forms. Both return the same inc object that was passed in, which EF Core fills with any
 * store-generated key during the save.
 */
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using cybetix.client.db;


namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class add
		{
			#region EntityModelAction

			public static async Task<db.workGroup?> initAsync(db.workGroup inc)
			{
				using (var db = new clientModel())
				{
					db.workGroups.Add(inc);
					await db.SaveChangesAsync();
				}
				return inc;
			}

			public static db.workGroup? init(db.workGroup inc)
			{
				using (var db = new clientModel())
				{
					db.workGroups.Add(inc);
					db.SaveChanges();
				}
				return inc;
			}
			#endregion
		}
	}
}
