/*
 * Reads work groups from the database, and each call opens its own clientModel context. Membership
 * lookups go through workGroupTeam.load.byUser and then fetch each group by id, with one query per
 * team row.
 */
using Microsoft.EntityFrameworkCore.ChangeTracking;
using cybetix.client.db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class load
		{
			#region EntityModelAction

			//Работа с таблицей и ее модели

			private static List<db.workGroup>? all()
			{
				using var context = new clientModel();
				return context.workGroups.ToList();
			}

			public static async Task<List<db.workGroup>?> allAsync()
			{
				// Runs the blocking query on a thread-pool thread so the caller can await it.
				return await Task.Run(() => all());
			}

			public static List<db.workGroup>? all(long incClientId)
			{
				using var context = new clientModel();
				return context.workGroups.Where(w => w.clientId == incClientId).ToList();
			}

			/// <summary>
			/// Runs synchronously. A group reached through several team rows is added once, as far
			/// as Contains treats the instances as equal.
			/// </summary>
			public static List<db.workGroup>? allByClientUserIdAsync(long incUserID)
			{
				List<db.workGroup>? returns = new List<db.workGroup>();

				foreach (db.workGroupTeam el in workGroupTeam.load.byUser(incUserID))
				{
					db.workGroup gr = byId(el.workGroupId);
					if (!returns.Contains(gr)) { returns.Add(gr); }
				}

				return returns;
			}

			public static List<db.workGroup> byUser(db.clientUser user)
			{
				List<db.workGroup> returns = new List<db.workGroup>();

				foreach (db.workGroupTeam el in workGroupTeam.load.byUser(user.Id))
				{
					db.workGroup gr = byId(el.workGroupId);
					// Keeps only groups of the user's own client and drops memberships in groups
					// of other clients.
					if (gr.clientId == user.clientId)
						if (!returns.Contains(gr)) { returns.Add(gr); }
				}

				return returns;
			}

			public static db.workGroup byId(long incId)
			{
				// FirstOrDefault gives null when no group has this id.
				using var context = new clientModel();
				return context.workGroups.Where(w => w.Id == incId).FirstOrDefault();
			}

			public static async Task<db.workGroup?> byIdAsync(long incId)
			{
				return await Task.Run(() => byId(incId));
			}

			public static db.workGroup? byGUID(long incClientId, string name)
			{
				using var context = new clientModel();
				return context.workGroups.Where(w => w.clientId == incClientId && w.name == name).FirstOrDefault();
			}

			#endregion
		}
	}

}
