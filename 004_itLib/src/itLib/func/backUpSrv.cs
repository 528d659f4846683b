/*
 * Manages backup-server records in two ways. The api classes call the remote service over HTTP and
 * resolve the live host through globalConst.apiSrvCurrent on every request. add, modify and load
 * go straight to the database through a model2 context that each method creates and disposes, so
 * the entities they return are not tracked by any context. comboBoxs builds picker items from
 * api.getData.all.
 */
using cybetix.tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace itLib.func
{
  public class backUpSrv
  {
    public backUpSrv()
    {
    }

    public class api
    {
      public api()
      {
      }

      public class getData
      {
        /// <summary>
        /// Sends a GET with the id and authString joined by a comma in the path and parses the body
        /// with Newtonsoft whatever the status code. An empty body gives null, and a caught error
        /// also ends in null, so callers cannot tell not-found from failure.
        /// </summary>
        public async static Task<db.backUpSrv> byId(Int64 id, string authString)
        {
          // If neither host answered, apiSrvCurrent returns an empty string and the URL is
          // relative, so GetAsync throws inside the try and the method returns null.
          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/byId/{id},{authString}";

          try
          {
            using (HttpClient client = new())
            {
              using (HttpResponseMessage res = await client.GetAsync(url))
              {
                using (HttpContent content = res.Content)
                {
                  var backData = await content.ReadAsStringAsync();
                  if (backData != null)
                  {
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpSrv>(backData);
                    return resultData;
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            Console.WriteLine("Exception Hit------------");
            Console.WriteLine(ex);
          }
          return null;
        }
        
        /// <summary>
        /// Same request pattern as byId, but it expects a JSON array; a failed call gives null
        /// rather than an empty list.
        /// </summary>
        public async static Task<List<db.backUpSrv>> byTGUserId(Int64 value, string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/byTGUserId/{value},{authString}";

          try
          {
            using (HttpClient client = new())
            {
              using (HttpResponseMessage res = await client.GetAsync(url))
              {
                using (HttpContent content = res.Content)
                {
                  var backData = await content.ReadAsStringAsync();
                  if (backData != null)
                  {
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpSrv>>(backData);
                    return resultData;
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            Console.WriteLine("Exception Hit------------");
            Console.WriteLine(ex);
          }
          return null;
        }

        /// <summary>
        /// Returns a list, so the service may hold several servers for one GUID; the result is null
        /// on any caught failure.
        /// </summary>
        public async static Task<List<db.backUpSrv>> byGUID(string value, string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/byGUID/{value},{authString}";

          try
          {
            using (HttpClient client = new())
            {
              using (HttpResponseMessage res = await client.GetAsync(url))
              {
                using (HttpContent content = res.Content)
                {
                  var backData = await content.ReadAsStringAsync();
                  if (backData != null)
                  {
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpSrv>>(backData);
                    return resultData;
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            Console.WriteLine("Exception Hit------------");
            Console.WriteLine(ex);
          }
          return null;
        }

        /// <summary>
        /// Only the auth string forms the route here; comboBoxs.all relies on this method and
        /// treats a null result as a failure.
        /// </summary>
        public async static Task<List<db.backUpSrv>> all(string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/all/{authString}";

          try
          {
            using (HttpClient client = new())
            {
              using (HttpResponseMessage res = await client.GetAsync(url))
              {
                using (HttpContent content = res.Content)
                {
                  var backData = await content.ReadAsStringAsync();
                  if (backData != null)
                  {
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpSrv>>(backData);
                    return resultData;
                  }
                }
              }
            }
          }
          catch (Exception ex)
          {
            Console.WriteLine("Exception Hit------------");
            Console.WriteLine(ex);
          }
          return null;
        }
      }

      public class putData
      {
        /// <summary>
        /// Posts inc as JSON and parses the reply with Newtonsoft; the text of inc's ToString() is
        /// also placed in the path. Unlike getData there is no try/catch, so network errors and
        /// unparseable replies reach the caller.
        /// </summary>
        public async static Task<db.backUpSrv> putNewAsync(db.backUpSrv inc, string authString)
        {
          using HttpClient client = new();
          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/new/{inc},{authString}";
          using var requestPostsResponse = await client.PostAsJsonAsync(url, inc);

          using (HttpContent content = requestPostsResponse.Content)
          {
            var backData = await content.ReadAsStringAsync();
            if (backData != null)
            {
              var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpSrv>(backData);
              return resultData;
            }
          }
          return null;
        }

        /// <summary>
        /// Sends the whole entity with PUT and returns the service's parsed reply; exceptions reach
        /// the caller, as in putNewAsync.
        /// </summary>
        public async static Task<db.backUpSrv> putModifyAsync(db.backUpSrv inc, string authString)
        {
          using HttpClient client = new();

          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/modify/{inc},{authString}";

          using var requestPostsResponse = await client.PutAsJsonAsync(url, inc);

          using (HttpContent content = requestPostsResponse.Content)
          {
            var backData = await content.ReadAsStringAsync();
            if (backData != null)
            {
              var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpSrv>(backData);
              return resultData;
            }
          }
          return null;
        }
      }

      public class delete
      {
        /// <summary>
        /// Sends DELETE for the id and returns whatever entity the service echoes back, or null on
        /// an empty body or a caught failure.
        /// </summary>
        public async static Task<db.backUpSrv> init(Int64 inc, string authString)
        {
          using HttpClient client = new();

          string url = globalConst.apiSrvCurrent() + $"/api/backUpSrv/delete/byId/{inc},{authString}";

          try
          {
            using (HttpResponseMessage res = await client.DeleteAsync(url))
            {
              using (HttpContent content = res.Content)
              {
                var backData = await content.ReadAsStringAsync();
                if (backData != null)
                {
                  var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpSrv>(backData);
                  return resultData;
                }
              }
            }
          }
          catch (Exception ex)
          {
            Console.WriteLine("Exception Hit------------");
            Console.WriteLine(ex);
          }
          return null;
        }
      }
    }

    public class add
    {
      /// <summary>
      /// Adds inc to a new context and saves at once; EF writes any store-generated key back into
      /// inc, so the caller gets the same instance with its key filled in.
      /// </summary>
      public static db.backUpSrv init(db.backUpSrv inc)
      {
        using model2 db = new();
        db.backUpSrvs.Add(inc);
        db.SaveChanges();
        return inc;
      }
      
      public async static Task<db.backUpSrv> initAsync(db.backUpSrv inc)
      {
        using model2 db = new();
        db.backUpSrvs.Add(inc);
        await db.SaveChangesAsync();
        return inc;
      }
    }
    public class modify
    {
      /// <summary>
      /// Attaches Inc and marks every property Modified, so all columns are overwritten from Inc,
      /// not only the changed ones. If no row has Inc's key, SaveChanges affects nothing and EF
      /// throws DbUpdateConcurrencyException.
      /// </summary>
      public static void init(db.backUpSrv Inc)
      {
        using model2? db = new();
        if (db != null)
        {
          db.Entry(Inc).State = Microsoft.EntityFrameworkCore.EntityState.Modified;
          db.SaveChanges();
        }
      }

    }
    public class load
    {
      /// <summary>
      /// Returns null when no server has incId.
      /// </summary>
      public static db.backUpSrv byId(Int64 incId)
      {
        using model2 db = new();
        return db.backUpSrvs.Where(w => w.Id == incId).FirstOrDefault();
      }

      /// <summary>
      /// Runs the synchronous query on a thread-pool thread so the caller is not blocked; the
      /// context still lives only inside byId.
      /// </summary>
      public async static Task<db.backUpSrv> byIdAsync(Int64 inc)
      {
        return await Task.Run(() =>
        {
          return byId(inc);
        });
      }

      public static List<db.backUpSrv> all()
      {
        using model2 db = new();
        var result = db.backUpSrvs.ToList();
        return result;
      }

      public async static Task<List<db.backUpSrv>> allAsync()
      {
        return await Task.Run(() =>
        {
          return all();
        });
      }
    }
    public class comboBoxs
    {
      /// <summary>
      /// Builds one item per distinct server name, keeps the Id of the first server seen with that
      /// name, and then sorts by name. For example, servers (3, "B"), (5, "A"), (7, "B") give the
      /// items (5, "A"), (3, "B"). A null API result makes the foreach throw, and the catch turns
      /// that and any other failure into null.
      /// </summary>
      public async static Task<List<cybetix.tools.cB.ComboboxItem>> all(string authString)
      {
        try
        {
          var backsrv = await itLib.func.backUpSrv.api.getData.all(authString);
          List<cB.ComboboxItem> result = new List<cB.ComboboxItem>();

          foreach (var t in backsrv)
          {
            if (result.Where(w => w.Value == t.name).Count() == 0)
            {
              cB.ComboboxItem citem = new cB.ComboboxItem();
              citem.ID = t.Id;
              citem.Value = t.name;
              result.Add(citem);
            }
          }

          result = result.OrderBy(O => O.Value).Select(s => s).ToList();

          return result;
        }
        catch (Exception ex)
        {
          return null;
        }



      }
    }
    public class dataGridView
    {
      public dataGridView() { }

      /// <summary>
      /// Grid row for a server; the DisplayName attributes supply the column headers when a list of
      /// these rows is bound to a grid.
      /// </summary>
      public class main
      {
        [System.ComponentModel.DisplayName("№")]
        public Int64 Id { get; set; }

        [System.ComponentModel.DisplayName("Название")]
        public string name { get; set; }

        [System.ComponentModel.DisplayName("Включён")]
        public bool enabled { get; set; }
      }
    }
  }
}
