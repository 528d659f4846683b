/*
 * Builds selection-box lists of work groups, either from the web API or from a user's memberships
 * in the database. Names are de-duplicated, keeping the first group's Id, then sorted by name and
 * preceded by a blank item with ID "0". Any exception gives null.
 */
using cybetix.client.db;
using cybetix.tools;
using cybetix.tools.cB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using static cybetix.programs.func.programm;
namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class comboBoxs
		{
			public static async Task<List<ComboboxItem>?> all(string authStr)
			{
				try
				{
					List<ComboboxItem> returns = new List<ComboboxItem>();
					// If the API returns null, the foreach throws and the catch returns null.
					foreach (db.workGroup el in await api.getData.all(authStr))
					{
						if (returns.Where(w => w.Value == el.name).Count() == 0)
						{
							ComboboxItem item = new ComboboxItem();
							item.ID = el.Id;
							item.Value = el.name;

							returns.Add(item);
						}
					}

					// Example: groups (5,"B"), (7,"A"), (9,"B") become [("0",""), (7,"A"),
					// (5,"B")] after de-duplication, sorting and the blank insert.
					returns = returns.OrderBy(O => O.Value).Select(s => s).ToList();

					ComboboxItem blankItem = new ComboboxItem();
					blankItem.ID = "0";
					blankItem.Value = "";

					returns.Insert(0, blankItem);
					return returns;
				}
				catch (Exception)
				{ return null; }
			}

			public static List<ComboboxItem>? all(db.clientUser user)
			{
				try
				{
					List<ComboboxItem> returns = new List<ComboboxItem>();
					foreach (db.workGroup el in load.byUser(user))
					{
						if (returns.Where(w => w.Value == el.name).Count() == 0)
						{
							ComboboxItem item = new ComboboxItem();
							item.ID = el.Id;
							item.Value = el.name;

							returns.Add(item);
						}
					}

					returns = returns.OrderBy(O => O.Value).Select(s => s).ToList();

					ComboboxItem blankItem = new ComboboxItem();
					blankItem.ID = "0";
					blankItem.Value = "";

					returns.Insert(0, blankItem);
					return returns;
				}
				catch(Exception)
				{ return null; }
			}
		}
	}
}
