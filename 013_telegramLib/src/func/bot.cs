/*
 * Gives two routes to bot records. The nested api classes call a remote web service: each address
 * starts with globalConst.apiSrvCurrent() and ends with a comma and the access key. The exists,
 * add, modify and load classes work directly on the database, opening a fresh model context for
 * every call. Reads in api.getData catch any failure and return null, while the put calls and the
 * database classes let exceptions reach the caller. func.initNew joins the two routes: it checks
 * the database for a bot name before asking the service to create the bot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Telegram.Bot;
using Telegram.Bot.Polling;
using Telegram.Bot.Types;
using Telegram.Bot.Types.Enums;
using telegramLib;
using telegramLib.db;

using Microsoft.EntityFrameworkCore;
using pLib.database;
using System.Net.Http.Json;
using Newtonsoft.Json;
using cybetix.client.func;

namespace telegramLib.func
{
	public class bot
	{
		/// <summary>
		/// Groups the web-service calls; each builds its own HttpClient and sends the access key as
		/// the last comma-separated part of the URL path rather than in a header.
		/// </summary>
		public class api
		{
			public class getData
            {
				public static async Task<telegramLib.db.bot> byId(long id, string authString)
				{
					using var httpClient = new HttpClient();
					// For id 42 the address ends in /api/telegram/bot/byId/42, followed by a comma
					// and the access key.
					string address = globalConst.apiSrvCurrent() + "/api/telegram/bot/byId/" + id.ToString() + "," + authString;
					try
					{
						// The status code is not checked, so any reply body is handed to the JSON
						// reader; a body that does not parse as a bot throws and lands in the
						// catch below.
						using (var response = await httpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<telegramLib.db.bot>(responseBody);
								}

							}
						}
					}
					catch (Exception e)
					{
						// Network and parsing errors are only written to the console and end as
						// the null return below, so a null result covers both a failed call and no
						// data.
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(e);
					}

					return null;
				}

				public static async Task<telegramLib.db.bot> byConId(string id, string authString)
				{
					using var httpClient = new HttpClient();
					// The connection id is joined into the path as it stands, without URL
					// escaping, so it must not contain characters such as a slash or comma that
					// would change the path the service sees.
					string address = globalConst.apiSrvCurrent() + "/api/telegram/bot/byConId/" + id + "," + authString;
					try
					{
						using (var response = await httpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<telegramLib.db.bot>(responseBody);
								}

							}
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(e);
					}

					return null;
				}

				public static async Task<telegramLib.db.bot> byName(string name, string authString)
				{
					using var httpClient = new HttpClient();
					string address = globalConst.apiSrvCurrent() + "/api/telegram/bot/byName/" + name + "," + authString;
					try
					{
						using (var response = await httpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<telegramLib.db.bot>(responseBody);
								}

							}
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(e);
					}

					return null;
				}

				/// <summary>
				/// Same request pattern as the single lookups, but the body is read as a JSON
				/// array; an empty array gives an empty list, while null means the call or parsing
				/// failed.
				/// </summary>
				public static async Task<List<telegramLib.db.bot>> all(string authString)
				{
					using var httpClient = new HttpClient();
					string address = globalConst.apiSrvCurrent() + "/api/telegram/bot/all/" + authString;
					try
					{
						using (var response = await httpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<List<telegramLib.db.bot>>(responseBody);
								}

							}
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(e);
					}

					return null;
				}

				public static async Task<List<telegramLib.db.bot>> allProd(string authString)
				{
					using var httpClient = new HttpClient();
					// The prod and test variants differ from all only by the extra path segment;
					// the service decides which bots belong to each.
					string address = globalConst.apiSrvCurrent() + "/api/telegram/bot/all/prod/" + authString;
					try
					{
						using (var response = await httpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<List<telegramLib.db.bot>>(responseBody);
								}

							}
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(e);
					}

					return null;
				}

				public static async Task<List<telegramLib.db.bot>> allTest(string authString)
				{
					using var httpClient = new HttpClient();
					string address = globalConst.apiSrvCurrent() + "/api/telegram/bot/all/test/" + authString;
					try
					{
						using (var response = await httpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<List<telegramLib.db.bot>>(responseBody);
								}

							}
						}
					}
					catch (Exception e)
					{
						Console.WriteLine("Exception Hit------------");
						Console.WriteLine(e);
					}

					return null;
				}
			}

			public class putData
			{
				public static async Task<telegramLib.db.bot> putNewAsync(telegramLib.db.bot inc, string authString)
				{

					using HttpClient client = new HttpClient();
					// inc?.ToString() puts whatever the record's ToString returns into the path;
					// for a null record that part is empty, so the path ends in /new/ and then the
					// comma and key.
					var uri = globalConst.apiSrvCurrent() + "/api/telegram/bot/new/" + inc?.ToString()  + "," + authString;

					// The record is also sent as the JSON body; unlike getData there is no
					// try/catch, so network errors and unparsable replies throw to the caller.
					using HttpResponseMessage response = await client.PostAsJsonAsync(uri, inc);

					using (HttpContent content = response.Content)
					{
						var data = await content.ReadAsStringAsync();
						
						// The reply body is read as the created bot, so the caller gets the
						// service's copy rather than inc itself.
						if (data != null)
						{
							return JsonConvert.DeserializeObject<telegramLib.db.bot>(data);
						}
					}

					return null;
				}

				public static async Task<telegramLib.db.bot> putModifyAsync(telegramLib.db.bot inc, string authString)
				{

					using HttpClient client = new HttpClient();
					var uri = globalConst.apiSrvCurrent() + "/api/telegram/bot/modify/" + inc?.ToString() + "," + authString;

					// Same flow as putNewAsync, but sent with HTTP PUT to the modify path.
					using HttpResponseMessage response = await client.PutAsJsonAsync(uri, inc);

					using (HttpContent content = response.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data != null)
						{
							return JsonConvert.DeserializeObject<telegramLib.db.bot>(data);
						}
					}

					return null;
				}
			}
		}


		public class func
		{
			/// <summary>
			/// Fills a new bot row stamped with local time. It asks the service to create the row
			/// only when no bot with that name exists. The name check reads the database directly,
			/// but the insert goes through the web service. Being async void, it returns to its
			/// caller at the first await with no task to wait on.
			/// </summary>
			private static async void initNew(string incName, string incConId, string incConSecret, bool incProd, string authString)
			{
				telegramLib.db.bot newRow = new telegramLib.db.bot();
				newRow.name = incName;
				newRow.conId = incConId;
				newRow.conSecret = incConSecret;
				newRow.prod = incProd;

				newRow.timeStamp = DateTime.Now;
				if (!exists.forInitNew(newRow.name))
				{
					await api.putData.putNewAsync(newRow, authString);
				}
			}


		}

		public class exists
		{
			/// <summary>
			/// Opens a new context and runs an existence query on the name; equality follows the
			/// database column's comparison rules.
			/// </summary>
			public static bool forInitNew(string incText)
			{
				using model db = new model();
				return db.bots.Any(e => e.name == incText);
			}
		}

		public class add
		{
			/// <summary>
			/// Inserts inc as a new row with a short-lived context; SaveChanges writes it before
			/// returning and throws if the insert fails.
			/// </summary>
			public static void init(telegramLib.db.bot inc)
			{

				using model db = new model();
				db.bots.Add(inc);
				db.SaveChanges();
			}

			/// <summary>
			/// Returns the same instance it was given; EF writes any database-generated key back
			/// into it during the save, so the caller can read the new Id.
			/// </summary>
			public static async Task<telegramLib.db.bot> initAsync(telegramLib.db.bot inc)
			{

				using model db = new model();
				db.bots.Add(inc);
				await db.SaveChangesAsync();
				return inc;
			}
		}

		public class modify
		{
			public static void init(telegramLib.db.bot Inc)
			{
				using model db = new model();
				// Marking the detached object Modified makes SaveChanges update every mapped
				// column from it, matched by its key; if no row has that key, EF throws a
				// concurrency exception because no row was affected.
				db.Entry(Inc).State = EntityState.Modified;
				db.SaveChanges();
			}
		}

		public class load
		{
			/// <summary>
			/// Each private query opens its own context and runs synchronously; the public Async
			/// wrappers move that work to a thread pool thread with Task.Run.
			/// </summary>
			private static List<telegramLib.db.bot> all()
			{
				using model db = new model();
				return db.bots.ToList();
			}

			public static async Task<List<telegramLib.db.bot>> allAsync()
			{
				return await Task.Run<List<telegramLib.db.bot>>(() =>
				{
					return all();
				}
				);

			}

			private static List<telegramLib.db.bot> allProd()
			{
				// The conditions prod == true and prod == false split the table into the
				// production and test lists.
				using model db = new model();
				return db.bots.Where(w => w.prod == true).ToList();
			}

			public static async Task<List<telegramLib.db.bot>> allProdAsync()
			{
				return await Task.Run<List<telegramLib.db.bot>>(() =>
				{
					return allProd();
				}
				);

			}

			private static List<telegramLib.db.bot> allTest()
			{
				using model db = new model();
				return db.bots.Where(w => w.prod == false).ToList();
			}

			public static async Task<List<telegramLib.db.bot>> allTestAsync()
			{
				return await Task.Run<List<telegramLib.db.bot>>(() =>
				{
					return allTest();
				}
				);

			}

			private static telegramLib.db.bot byConId(string incConId)
			{
				// FirstOrDefault returns null when no bot has that connection id, and one
				// arbitrary match if several do.
				using model db = new model();
				return db.bots.Where(w => w.conId == incConId).FirstOrDefault();
			}

			public static async Task<telegramLib.db.bot> byConIdAsync(string incConId)
			{
				return await Task.Run<telegramLib.db.bot>(() =>
				{
					return byConId(incConId);
				}
				);

			}

			private static telegramLib.db.bot byId(long incId)
			{
				using model db = new model();
				return db.bots.Where(w => w.Id == incId).FirstOrDefault();
			}

			public static async Task<telegramLib.db.bot> byIdAsync(long incId)
			{
				return await Task.Run<telegramLib.db.bot>(() =>
				{
					return byId(incId);
				}
				);

			}

			private static telegramLib.db.bot byName(string incName)
			{
				using model db = new model();
				return db.bots.Where(w => w.name == incName).FirstOrDefault();
			}

			public static async Task<telegramLib.db.bot> byNameAsync(string incName)
			{
				return await Task.Run<telegramLib.db.bot>(() =>
				{
					return byName(incName);
				}
				);

			}

		}
	}		
}
