/*
 * Builds sorted dropdown lists of site names from the web service, one for all sites and one for a
 * single client's sites. Each method fetches its list through api.getData, keeps only the first
 * site for each distinct name, sorts by name and puts a blank entry with ID "0" at the top. Any
 * exception, including the one raised when iterating a null fetch result, makes the method return
 * null instead of a list.
 */
using cybetix.tools;
using cybetix.tools.cB;
using passSystemLib.db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace passSystemLib.func;

public partial class object_
{
    public class comboBox
    {
        public static async Task<List<ComboboxItem>?> allObject(string authString)
        {
            try
            {
                List<ComboboxItem> items = new();

                var sites = await api.getData.all(authString);

                foreach (var q in sites)
                {
                    // Duplicate names keep the first Id seen: sites B(5), A(7), B(9) give A(7),
                    // B(5), and once the blank entry is added the list reads "", A, B.
                    if (items.Where(w => w.Value == q.name).Count() == 0)
                    {

                        var item = new ComboboxItem();
                        item.ID = q.Id;
                        item.Value = q.name;
                        items.Add(item);
                    }
                }


                items = items.OrderBy(O => O.Value).Select(s => s).ToList();
                var blank = new ComboboxItem();
                blank.ID = "0";
                blank.Value = "";
                // Inserting after the sort keeps the blank entry first whatever the names are.
                items.Insert(0, blank);
                return items;
            }
            catch (Exception)
            {
                return null;
            }
        }
        public static async Task<List<ComboboxItem>?> allObject(Int64 clientId, string authString)
        {
            try
            {
                List<ComboboxItem> items = new();

                var sites = await api.getData.byClientId(clientId, authString);

                foreach (var q in sites)
                {
                    if (items.Where(w => w.Value == q.name).Count() == 0)
                    {

                        var item = new ComboboxItem();
                        item.ID = q.Id;
                        item.Value = q.name;
                        items.Add(item);
                    }
                }


                // This overload orders its results the same way as the one above, so both
                // dropdowns behave alike.
                items = items.OrderBy(O => O.Value).Select(s => s).ToList();
                var blank = new ComboboxItem();
                blank.ID = "0";
                blank.Value = "";
                items.Insert(0, blank);
                return items;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
