/*
 * Manages the users of each bot, with each row identified by the pair of a Telegram user id and a
 * bot id. The api classes call the remote service with the access key appended after a comma;
 * their reads return null on any failure. The exists, add, modify and load classes open a new
 * database context for each call. func.initNew is the registration path: it turns missing text
 * into empty strings, builds the row, and asks add.init to insert it. The insert happens only when
 * exists.init finds no row for that user and bot, so repeated calls leave one row per pair.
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
using System.Net.Http.Json;
using Newtonsoft.Json;
using telegramLib.base_;
using cybetix.client.func;

namespace telegramLib.func
{
	public class botUser
	{
		public class api
		{
			private static readonly HttpClient sharedHttpClient = new HttpClient();

			public class getData
			{
				public static async Task<telegramLib.db.botUser> byId(long id, string authString)
				{
					// For id 7 the address ends in /api/telegram/botUser/byId/7, then a comma and
					// the access key.
					string address = globalConst.apiSrvCurrent() + "/api/telegram/botUser/byId/" + id.ToString() + "," + authString;
					try
					{
						// As in the other reads, the status code is ignored and any exception,
						// including a body that is not valid JSON, ends in the null return.
						using (var response = await sharedHttpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<telegramLib.db.botUser>(responseBody);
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
				/// Returns every user registered under the given bot id; null means the request or
				/// parsing failed, while no users gives an empty list.
				/// </summary>
				public static async Task<List<telegramLib.db.botUser>> byBotId(long id, string authString)
				{
					string address = globalConst.apiSrvCurrent() + "/api/telegram/botUser/byBotId/" + id.ToString() + "," + authString;
					try
					{
						using (var response = await sharedHttpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<List<telegramLib.db.botUser>>(responseBody);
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

				public static async Task<telegramLib.db.botUser> byTGMUserIdAndBotId(long tgmUserId, long botId, string authString)
				{
					// Both ids share one path segment, Telegram user id first and then bot id; for
					// user 100 and bot 3 the path ends in /byTGMUserIdAndBotId/100,3, then a comma
					// and the key.
					string address = globalConst.apiSrvCurrent() + "/api/telegram/botUser/byTGMUserIdAndBotId/" + tgmUserId.ToString() + "," + botId.ToString() + "," + authString;
					try
					{
						using (var response = await sharedHttpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<telegramLib.db.botUser>(responseBody);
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

				public static async Task<List<telegramLib.db.botUser>> all(string authString)
				{
					string address = globalConst.apiSrvCurrent() + "/api/telegram/botUser/all/" + authString;
					try
					{
						using (var response = await sharedHttpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<List<telegramLib.db.botUser>>(responseBody);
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

				public static async Task<List<telegramLib.db.botUser>> allByTGMUserId(long id, string authString)
				{
					// This lookup sits under the all/ path, unlike the other single-id lookups.
					string address = globalConst.apiSrvCurrent() + "/api/telegram/botUser/all/allByTGMUserId/" + id.ToString() + "," + authString;
					try
					{
						using (var response = await sharedHttpClient.GetAsync(address))
						{
							using (var content = response.Content)
							{
								var responseBody = await content.ReadAsStringAsync();
								if (responseBody is not null)
								{
									return JsonConvert.DeserializeObject<List<telegramLib.db.botUser>>(responseBody);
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
				public static async Task<telegramLib.db.botUser> putNewAsync(telegramLib.db.botUser inc, string authString)
				{

					// inc?.ToString() places the record's ToString text in the path; a null inc
					// leaves that part empty.
					var uri = globalConst.apiSrvCurrent() + "/api/telegram/botUser/new/" + inc?.ToString() + "," + authString;

					// There is no try/catch here, so request failures and unparsable replies reach
					// the caller instead of becoming null.
					using HttpResponseMessage response = await sharedHttpClient.PostAsJsonAsync(uri, inc);

					using (HttpContent content = response.Content)
					{
						var data = await content.ReadAsStringAsync();
						
						if (data != null)
						{
							return JsonConvert.DeserializeObject<telegramLib.db.botUser>(data);
						}
					}

					return null;
				}

				public static async Task<telegramLib.db.botUser> putModifyAsync(telegramLib.db.botUser inc, string authString)
				{

					var uri = globalConst.apiSrvCurrent() + "/api/telegram/botUser/modify/" + inc?.ToString() + "," + authString;

					// Same as putNewAsync but sent with HTTP PUT to the modify path.
					using HttpResponseMessage response = await sharedHttpClient.PutAsJsonAsync(uri, inc);

					using (HttpContent content = response.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data != null)
						{
							return JsonConvert.DeserializeObject<telegramLib.db.botUser>(data);
						}
					}

					return null;
				}
			}
		}


		public class func
		{
			/// <summary>
			/// Registers a user for a bot at most once per pair of incChatId and incBotId. The chat
			/// id is stored as tgmUserId. The given fields, including isAdmin, are saved only on
			/// first registration, because an existing pair is left untouched.
			/// </summary>
			public static void initNew(string incUserName, string incFirstName, string incLastName, string incBio, string incDescription, string incTitle, string incType, long incChatId, long incBotId , bool isAdmin)
			{
				
				// Each null text value becomes an empty string before the row is built, so rows
				// created here never hold null in these columns.
				if (incUserName == null)
				{
					incUserName = "";
				}

				if (incFirstName == null)
				{
					incFirstName = "";
				}

				if (incLastName == null)
				{
					incLastName = "";
				}

				if (incBio == null)
				{
					incBio = "";
				}

				if (incDescription == null)
				{
					incDescription = "";
				}

				if (incTitle == null)
				{
					incTitle = "";
				}

				if (incType == null)
				{
					incType = "";
				}

				telegramLib.db.botUser newRow = new telegramLib.db.botUser();
				newRow.tgmUserId = incChatId;
				newRow.userName = incUserName;
				newRow.firstName = incFirstName;
				newRow.lastName = incLastName;
				newRow.bio = incBio;
				newRow.description = incDescription;
				newRow.title = incTitle;
				newRow.type = incType;
				newRow.botId = incBotId;
				// DateTime.Now records the server's local time, not UTC.
				newRow.timeStamp = DateTime.Now;
				newRow.isAdmin = isAdmin;

				// The existence check and add.init each open their own context; when the pair is
				// already present, nothing is written.
				if (!exists.init(newRow))
				{
					add.init(newRow);
				}


			}
		}

		public class exists
		{
			public static bool init(telegramLib.db.botUser tU)
			{
				// Matches on both tgmUserId and botId, so the same Telegram user may have one row
				// for each bot.
				using var db = new model();
				return db.botUsers.Any(e => e.tgmUserId == tU.tgmUserId && e.botId == tU.botId);
			}
		}

		public class add
		{
			public static async Task<telegramLib.db.botUser> initAsync(telegramLib.db.botUser inc)
			{					
				using var db = new model();

				// Clears the bot reference so that Add takes only this row as new; the link to the
				// bot is then carried by botId alone.
				inc.bot = null;

				db.botUsers.Add(inc);
				await db.SaveChangesAsync();

				// After the save, inc carries any key the database generated.
				return inc;
			}

			/// <summary>
			/// Synchronous insert used by func.initNew, where the row is freshly built and has no
			/// bot reference set.
			/// </summary>
			internal static void init(telegramLib.db.botUser inc)
			{
				using var db = new model();
				db.botUsers.Add(inc);
				db.SaveChanges();
			}
		}

		public class modify
		{
			public static void init(telegramLib.db.botUser Inc)
			{
				using model db = new model();
				// Marks every mapped column of the detached object as changed, so the whole row is
				// overwritten by key; EF throws if no row with that key exists.
				db.Entry(Inc).State = EntityState.Modified;
				db.SaveChanges();
			}

		}

		public class load
		{
			private static telegramLib.db.botUser byTGMUserIdAndBotId(long incTGMUserId, long incBotId)
			{
				// Returns null when the user has no row for that bot.
				using var db = new model();
				return db.botUsers.Where(w => w.tgmUserId == incTGMUserId && w.botId == incBotId).FirstOrDefault();
			}

			public static async Task<telegramLib.db.botUser> byTGMUserIdAndBotIdAsync(long incTGMUserId, long incBotId)
			{
				return await Task.Run<telegramLib.db.botUser>(() =>
				{
					return byTGMUserIdAndBotId(incTGMUserId, incBotId);
				}
				);

			}

			private static List<telegramLib.db.botUser> byBotId(long incBotId)
			{
				using var db = new model();
				return db.botUsers.Where(w => w.botId == incBotId).ToList();
			}

			/// <summary>
			/// Unlike the other public loaders, this one and all() query asynchronously with
			/// ToListAsync instead of wrapping a synchronous query in Task.Run.
			/// </summary>
			public static async Task<List<telegramLib.db.botUser>> byTGMUserId(long incTGId)
			{
				using var db = new model();
				return await db.botUsers.Where(w => w.tgmUserId == incTGId).ToListAsync();

			}

			public static async Task<List<telegramLib.db.botUser>> all()
			{
				// Loads every row of the table into memory in one list.
				using var db = new model();
				return await db.botUsers.ToListAsync<telegramLib.db.botUser>();

			}

			public static async Task<List<telegramLib.db.botUser>> byBotIdAsync(long incId)
			{
				// Runs the synchronous byBotId on a thread pool thread; an unknown bot id yields
				// an empty list, not null.
				return await Task.Run<List<telegramLib.db.botUser>>(() =>
				{
					return byBotId(incId);
				}
				);

			}

			private static telegramLib.db.botUser byId(long incId)
			{
				// Id is the row's own key, distinct from tgmUserId and botId.
				using var db = new model();
				return db.botUsers.Where(w => w.Id == incId).FirstOrDefault();
			}

			public static async Task<telegramLib.db.botUser> byIdAsync(long incId)
			{
				return await Task.Run<telegramLib.db.botUser>(() =>
				{
					return byId(incId);
				}
				);

			}

		}

	}
}
