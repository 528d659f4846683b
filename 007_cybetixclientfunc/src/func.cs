/*
 * Gets or creates a work group for a client by name, working directly against the database rather
 * than the web API.
 */
using cybetix.client.db;
using cybetix.tools;

using static cybetix.client.func.workGroup;
using static cybetix.programs.func.programm;


namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class func
		{
			#region Singltone Work

			public static db.workGroup initNew(long incClientId, string name)
			{
				db.workGroup newGroup = new db.workGroup();
				newGroup.clientId = incClientId;
				newGroup.name = name;
				// Client id plus name act as the lookup key, so an existing match is loaded
				// instead of adding a duplicate.
				if (!exists.byGUID(newGroup.clientId, newGroup.name))
				{
					return add.init(newGroup);
				}
				else
				{
					return load.byGUID(newGroup.clientId, newGroup.name);
				}

			}

			#endregion

		}
	}
}
