/*
 * Builds drop-down item lists from bills fetched through api.getData, either of distinct projects
 * or of distinct counterparties for one client. Each list keeps the first bill met for every
 * distinct value and uses that bill's Id as the item ID. The items are sorted by text, and a blank
 * item with ID "0" goes first. Any exception makes the method return null, including the one
 * raised when the fetch returned null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using cybetix.tools;

namespace accounting.func
{
    public partial class billToPay
    {
        public partial class comboBox
        {
            public static async Task<List<cB.ComboboxItem>> allProjects(string authString)
            {
                try
                {
                    List<cB.ComboboxItem> list = new List<cB.ComboboxItem>();
                    foreach (var q in await api.getData.all(authString))
                    {
                        // A linear search keeps only the first bill per project, so projects B, A,
                        // B give items B and A with the IDs of the first two bills.
                        if (list.Where(w => w.Value == q.project).Count() == 0)
                        {
                            cB.ComboboxItem item = new cB.ComboboxItem();
                            item.ID = q.Id;item.Value = q.project;
                            list.Add(item);
                        }
                    }
                    // After sorting, A comes before B, and the blank item inserted below makes the
                    // final list blank, A, B.
                    var list2 = list.OrderBy(O => O.Value);
                    list = list2.Select(s => s).ToList();
                    cB.ComboboxItem insert = new cB.ComboboxItem();
                    insert.ID = "0";
                    insert.Value = "";
                    list.Insert(0, insert);
                    return list;
                }
                catch (Exception er)
                {
                    // null means the list could not be built, so callers must check for it.
                    return null;
                }
            }
            public static async Task<List<cB.ComboboxItem>> allContragent(long client, string authString)
            {
                try
                {
                    List<cB.ComboboxItem> list = new List<cB.ComboboxItem>();
                    // Only bills of the given client are fetched, so counterparties are listed per
                    // client.
                    foreach (var q in await api.getData.byClient(client, authString))
                    {
                        if (list.Where(w => w.Value == q.billContragent).Count() == 0)
                        {
                            cB.ComboboxItem item = new cB.ComboboxItem();
                            item.ID = q.Id; item.Value = q.billContragent;
                            list.Add(item);
                        }
                    }
                    var list2 = list.OrderBy(O => O.Value);
                    list = list2.Select(s => s).ToList();
                    cB.ComboboxItem insert = new cB.ComboboxItem();
                    insert.ID = "0";
                    insert.Value = "";
                    list.Insert(0, insert);
                    return list;
                }
                catch (Exception er)
                {
                    return null;
                }
            }
        }
    }
}
