/*
 * Manages backup-task records in the same two ways as the server records. Nested api classes call
 * the remote service over HTTP and choose the host through globalConst.apiSrvCurrent on each
 * request, while add, modify and load use a short-lived model2 context for each call. Tasks are
 * matched to a server through backUpSrvId, and several tasks can share one GUID. dataGridView.main
 * is the flat row shape for showing tasks in a grid.
 */
using cybetix.tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace itLib.func
{
  public class backUpTask
  {
    public backUpTask()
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
        /// Sends a GET for one task with id and authString joined by a comma in the path. The
        /// status code is not checked and the body is parsed as it is; an empty body or any caught
        /// error gives null.
        /// </summary>
        public async static Task<db.backUpTask> byId(Int64 id, string authString)
        {
          // If no health check succeeded, the URL is relative and GetAsync throws inside the try,
          // so the result is null.
          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/byId/{id},{authString}";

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
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpTask>(backData);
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
        /// Expects a JSON array of tasks for the given user id; a failed call gives null rather
        /// than an empty list.
        /// </summary>
        public async static Task<List<db.backUpTask>> byTGUserId(Int64 value, string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/byTGUserId/{value},{authString}";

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
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpTask>>(backData);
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
        /// Fetches the tasks whose server matches value; this is the remote counterpart of
        /// load.byServer.
        /// </summary>
        public async static Task<List<db.backUpTask>> byServer(Int64 value, string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/byServer/{value},{authString}";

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
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpTask>>(backData);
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
        /// Returns every task with the GUID, since one GUID may cover several tasks; the result is
        /// null on any caught failure.
        /// </summary>
        public async static Task<List<db.backUpTask>> byGUID(string value, string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/byGUID/{value},{authString}";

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
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpTask>>(backData);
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
        /// Fetches all tasks, with only the auth string in the route.
        /// </summary>
        public async static Task<List<db.backUpTask>> all(string authString)
        {
          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/all/{authString}";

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
                    var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<List<db.backUpTask>>(backData);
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
        /// Posts the task as JSON and parses the reply into a task; the text of inc's ToString() is
        /// also placed in the path. There is no try/catch, so connection errors and unparseable
        /// replies reach the caller.
        /// </summary>
        public async static Task<db.backUpTask> putNewAsync(db.backUpTask inc, string authString)
        {
          using HttpClient client = new();
          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/new/{inc},{authString}";
          using var requestPostsResponse = await client.PostAsJsonAsync(url, inc);

          using (HttpContent content = requestPostsResponse.Content)
          {
            var backData = await content.ReadAsStringAsync();
            if (backData != null)
            {
              var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpTask>(backData);
              return resultData;
            }
          }
          return null;
        }

        /// <summary>
        /// Sends the full task with PUT and returns the service's parsed version; failures reach
        /// the caller, as in putNewAsync.
        /// </summary>
        public async static Task<db.backUpTask> putModifyAsync(db.backUpTask inc, string authString)
        {
          using HttpClient client = new();

          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/modify/{inc},{authString}";

          using var requestPostsResponse = await client.PutAsJsonAsync(url, inc);

          using (HttpContent content = requestPostsResponse.Content)
          {
            var backData = await content.ReadAsStringAsync();
            if (backData != null)
            {
              var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpTask>(backData);
              return resultData;
            }
          }
          return null;
        }
      }

      public class delete
      {
        /// <summary>
        /// Sends DELETE by id and returns the entity the service echoes back, or null on an empty
        /// body or a caught error.
        /// </summary>
        public async static Task<db.backUpTask> init(Int64 inc, string authString)
        {
          using HttpClient client = new();

          string url = globalConst.apiSrvCurrent() + $"/api/backUpTask/delete/byId/{inc},{authString}";

          try
          {
            using (HttpResponseMessage res = await client.DeleteAsync(url))
            {
              using (HttpContent content = res.Content)
              {
                var backData = await content.ReadAsStringAsync();
                if (backData != null)
                {
                  var resultData = Newtonsoft.Json.JsonConvert.DeserializeObject<db.backUpTask>(backData);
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
      /// Saves inc in a new context; EF writes any store-generated key back into the same instance
      /// before it is returned.
      /// </summary>
      public static db.backUpTask init(db.backUpTask inc)
      {
        using model2 db = new();
        db.backUpTasks.Add(inc);
        db.SaveChanges();
        return inc;
      }

      /// <summary>
      /// Async form of init, with the same write-back of generated keys.
      /// </summary>
      public async static Task<db.backUpTask> initAsync(db.backUpTask inc)
      {
        using model2 db = new();
        db.backUpTasks.Add(inc);
        await db.SaveChangesAsync();
        return inc;
      }
    }
    public class modify
    {
      /// <summary>
      /// Marks all of Inc's properties Modified, so every column is overwritten from Inc. A key
      /// that matches no row makes SaveChanges throw DbUpdateConcurrencyException, because no row
      /// is affected.
      /// </summary>
      public static void init(db.backUpTask Inc)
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
      /// Returns the first task whose GUID equals value, or null. When several tasks share that
      /// GUID, there is no ordering, so which one comes first is not fixed.
      /// </summary>
      public static db.backUpTask byValue(string value)
      {
        using model2 db = new();
        return db.backUpTasks.Where(w => w.GUID == value).FirstOrDefault();
      }

      /// <summary>
      /// Runs byValue on the thread pool so the caller's thread stays free.
      /// </summary>
      public async static Task<db.backUpTask> byValueAsync(string value)
      {
        return await Task.Run(() =>
        {
          return byValue(value);
        });
      }

      /// <summary>
      /// Unlike byValue, this returns all tasks with the GUID and queries asynchronously; a GUID
      /// with no match gives an empty list, not null.
      /// </summary>
      public async static Task<List<db.backUpTask>> byGUID(string value)
      {
        using model2 db = new();
        return await (db.backUpTasks.Where(w => w.GUID == value)).ToListAsync();
      }

      /// <summary>
      /// Selects the tasks whose backUpSrvId equals value, which is a server's Id; no match gives
      /// an empty list.
      /// </summary>
      public async static Task<List<db.backUpTask>> byServer(Int64 value)
      {
        using model2 db = new();
        return await (db.backUpTasks.Where(w => w.backUpSrvId == value)).ToListAsync();
      }

      /// <summary>
      /// Returns null when no task has incId.
      /// </summary>
      public static db.backUpTask byId(Int64 incId)
      {
        using model2 db = new();
        return db.backUpTasks.Where(w => w.Id == incId).FirstOrDefault();
      }

      /// <summary>
      /// Thread-pool wrapper around byId.
      /// </summary>
      public async static Task<db.backUpTask> byIdAsync(Int64 inc)
      {
        return await Task.Run(() =>
        {
          return byId(inc);
        });
      }

      /// <summary>
      /// Loads the whole table into memory in one query, with no filter.
      /// </summary>
      public static List<db.backUpTask> all()
      {
        using model2 db = new();
        var result = db.backUpTasks.ToList();
        return result;
      }

      /// <summary>
      /// Thread-pool wrapper around all.
      /// </summary>
      public async static Task<List<db.backUpTask>> allAsync()
      {
        return await Task.Run(() =>
        {
          return all();
        });
      }
    }
    public class dataGridView
    {
      public dataGridView() { }

      /// <summary>
      /// Grid row for a task; DisplayName gives each column its header. The nullable start and
      /// finish times show an empty cell when their value is null.
      /// </summary>
      public class main
      {
        [System.ComponentModel.DisplayName("№")]
        public Int64 Id { get; set; }

        [System.ComponentModel.DisplayName("PC GUID")]
        public string guid { get; set; }

        [System.ComponentModel.DisplayName("Название")]
        public string name { get; set; }

        [System.ComponentModel.DisplayName("Путь")]
        public string path { get; set; }

        [System.ComponentModel.DisplayName("Статус")]
        public string status { get; set; }

        [System.ComponentModel.DisplayName("Последний старт")]
        public DateTime? dtLastStart { get; set; }
        [System.ComponentModel.DisplayName("Последний финиш")]
        public DateTime? dtLastFinish { get; set; }

        [System.ComponentModel.DisplayName("Версия службы")]
        public int version { get; set; }
      }
    }
  }
}
