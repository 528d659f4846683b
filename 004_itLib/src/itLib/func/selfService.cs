/*
 * Fetches, creates, changes and deletes selfService records in two ways: over HTTP against the
 * server address returned by globalConst.apiSrvCurrent(), or directly through a fresh model2
 * context for each call. The api readers and the delete call catch every exception, write it to
 * the console and return null, so callers must check for null. The put calls have no catch, so
 * network and JSON errors reach the caller. The dataGridView classes are flat row shapes whose
 * DisplayName attributes supply the column headers, and telegramGlobals keeps one process-wide
 * button list.
 */
using itLib.db;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Net.Http.Json;
using Microsoft.EntityFrameworkCore;
using itLib.func;

namespace itLib.func
{
	public class selfService
	{
		public class api
		{
			public class getData
			{
				public static async Task<db.selfService>? byId(long id, string authString)
				{
					// The id and the auth string share one path segment, joined by a comma; id 42
					// with auth abc gives .../byId/42,abc.
					string req = globalConst.apiSrvCurrent() + "/api/selfService/byId/" + id.ToString() + "," + authString;
					try
					{
						HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(req))
						using (HttpContent content = res.Content)
						{
							// The body is read whatever the status code. If the body is not valid
							// JSON, DeserializeObject throws, the catch below runs, and the method
							// returns null.
							string data = await content.ReadAsStringAsync();
							if (data != null)
								return JsonConvert.DeserializeObject<db.selfService>(data);
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}
				public static async Task<List<db.selfService>>? byClientId(long id, string authString)
				{
					// This uses the same id-comma-auth segment as byId. The reply is expected to
					// be a JSON array of records.
					string req = globalConst.apiSrvCurrent() + "/api/selfService/byClientId/" + id.ToString() + "," + authString;
					try
					{
						HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(req))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
								return JsonConvert.DeserializeObject<List<db.selfService>>(data);
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}
				public static async Task<List<db.selfService>>? all(string authString)
				{
					// No id is sent, only the auth string after the slash.
					string req = globalConst.apiSrvCurrent() + "/api/selfService/all/" + authString;
					try
					{
						HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(req))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
								return JsonConvert.DeserializeObject<List<db.selfService>>(data);
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}
				public static async Task<List<db.selfService>>? take100(string authString)
				{
					// The order and size of the returned set are decided by the server. This
					// method only deserializes whatever array comes back.
					string req = globalConst.apiSrvCurrent() + "/api/selfService/take100/" + authString;
					try
					{
						HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(req))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
								return JsonConvert.DeserializeObject<List<db.selfService>>(data);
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
				/// The record goes in the POST body, serialized by System.Net.Http.Json, while the
				/// reply is parsed with Newtonsoft. The URL also embeds inc?.ToString(), which
				/// becomes an empty segment when inc is null. Nothing here catches, so failures
				/// propagate to the awaiting caller.
				/// </summary>
				public static async Task<db.selfService> putNewAsync(db.selfService inc, string authString)
				{
					HttpClient httpClient = new HttpClient();
					string req = globalConst.apiSrvCurrent() + "/api/selfService/new/" + inc?.ToString() + "," + authString;
					var response = await httpClient.PostAsJsonAsync(req, inc);

					using (HttpContent content = response.Content)
					{
						string data = await content.ReadAsStringAsync();
						if (data != null)
							return JsonConvert.DeserializeObject<db.selfService>(data);
					}

					return null;
				}

				/// <summary>
				/// This mirrors putNewAsync but uses PUT on the modify route. The returned object
				/// is the server's copy of the record, not the instance passed in.
				/// </summary>
				public static async Task<db.selfService> putModifyAsync(db.selfService inc, string authString)
				{
					HttpClient httpClient = new HttpClient();
					string req = globalConst.apiSrvCurrent() + "/api/selfService/modify/" + inc?.ToString() + "," + authString;
					var response = await httpClient.PutAsJsonAsync(req, inc);

					using (HttpContent content = response.Content)
					{
						string data = await content.ReadAsStringAsync();
						if (data != null)
							return JsonConvert.DeserializeObject<db.selfService>(data);
					}

					return null;
				}
			}

			public class delete
			{
				public static async Task<db.selfService>? init(long inc, string authString)
				{
					HttpClient httpClient = new HttpClient();
					// The route nests byId under delete and uses the same id-comma-auth segment.
					// The reply is parsed as the record.
					string req = globalConst.apiSrvCurrent() + "/api/selfService/delete/byId/" + inc.ToString() + "," + authString;

					try
					{
						using (HttpResponseMessage res = await httpClient.DeleteAsync(req))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
								return JsonConvert.DeserializeObject<db.selfService>(data);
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
			/// The passed instance is added to a new context, saved and returned as is, so any
			/// values EF writes back during SaveChangesAsync appear on the caller's object.
			/// </summary>
			public static async Task<db.selfService> initAsync(db.selfService inc)
			{
				model2 conDb2 = new model2();
				conDb2.selfServices.Add(inc);

				await conDb2.SaveChangesAsync();

				return inc;
			}
		}

		public class load
		{
			/// <summary>
			/// This loads the whole table synchronously and is private. Callers go through
			/// allAsync, which runs it on a thread-pool thread.
			/// </summary>
			static List<db.selfService>? all() => new model2().selfServices.ToList();

			public static async Task<List<db.selfService>?> allAsync() => await Task.Run(() => all());

			/// <summary>
			/// This sorts by Id descending, so with ids 1 to 150 it returns 150 down to 51.
			/// </summary>
			public static async Task<List<db.selfService>?> take100Async() => await new model2().selfServices.OrderByDescending(ob => ob.Id).Take(100).ToListAsync();

			/// <summary>
			/// FirstOrDefault yields null when no row has this Id.
			/// </summary>
			public static db.selfService? byId(long incId) => new model2().selfServices.Where(w => w.Id == incId).FirstOrDefault();
			public static async Task<db.selfService?> byIdAsync(long incId) => await Task.Run(() => byId(incId));

			/// <summary>
			/// This returns an empty list, not null, when the client has no records.
			/// </summary>
			public static async Task<List<db.selfService>?> byClientId(long clientId) => await new model2().selfServices.Where(w => w.clientId == clientId).ToListAsync();
		}

		public class dataGridView
		{
			/// <summary>
			/// These are row objects for the main list, one per machine.
			/// </summary>
			public class main
			{
				[DisplayName("№")]
				public long Id { get; set; }
				[DisplayName("Фирма")]
				public string client { get; set; }
				[DisplayName("Название")]
				public string name { get; set; }
				[DisplayName("Включён")]
				public bool enabled { get; set; }
				[DisplayName("ПК В домене")]
				public bool isInDomain { get; set; }
				[DisplayName("Последний раз онлайн")]
				public DateTime dt { get; set; }
				[DisplayName("Последний раз активен")]
				public DateTime dtVPN { get; set; }
				[DisplayName("Перезагрузка")]
				public DateTime dtReboot { get; set; }
			}

			/// <summary>
			/// These are rows for the photo-upload report list.
			/// </summary>
			public class report
			{
				[DisplayName("№")]
				public long Id { get; set; }
				[DisplayName("Тип фото")]
				public string type { get; set; }
				[DisplayName("Заказ")]
				public string manOrder { get; set; }
				[DisplayName("Конграгент")]
				public string contragent { get; set; }
				[DisplayName("Дата загрузки фото")]
				public DateTime dt { get; set; }
			}

		}
	}

	public class telegramGlobals
	{
		/// <summary>
		/// This is static and shared by every caller in the process. Any code that adds to it or
		/// clears it changes the button set that all other readers see.
		/// </summary>
		public static List<inlineBTNs> currentBTHSet = new List<inlineBTNs>();
		public class inlineBTNs
		{
			public string displayName { get; set; }
			public string callbackData { get; set; }
		}
	}
}
