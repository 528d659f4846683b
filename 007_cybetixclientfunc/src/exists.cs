/*
 * Checks the database for a work group of the given client whose name matches exactly.
 */
using System.Linq;
using Microsoft.EntityFrameworkCore;
using cybetix.client.db;

using static cybetix.programs.func.programm;


namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class exists
		{
			public static bool byGUID(long incClientId, string name)
			{

				using (var db = new clientModel())
				{
					if (db.workGroups.Where(w => w.clientId == incClientId && w.name == name).ToList().Count == 0)
					{ return false; }
					else
					{ return true; }
				}
			}
		}

	}
}
