/*
 * Writes a changed work group back to the database. Marking a detached entity Modified attaches it
 * and flags every property, so all columns are updated from Inc, not only those that changed.
 */
using Microsoft.EntityFrameworkCore;
using cybetix.client.db;


namespace cybetix.client.func
{
	
	public partial class workGroup
	{
		public class modify
		{
			#region EntityModelAction

			public static void init(db.workGroup Inc)
			{
				using (var db = new clientModel())
				{
					db.Entry(Inc).State = EntityState.Modified;
					db.SaveChanges();
				}
			}
			
			public static db.workGroup? initD(db.workGroup Inc)
			{
				using (var db = new clientModel())
				{
					db.Entry(Inc).State = EntityState.Modified;
					db.SaveChanges();
					return Inc;
				}
			}
			
			#endregion
		}
	}
}
