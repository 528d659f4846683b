/*
 * Client for the backend REST endpoints that store alarm recipients (alarmListUser rows). Every
 * call first asks globalConst.apiSrvCurrent for the live server, then appends a route whose last
 * path segment holds the id and the auth string joined by a comma. Each call also creates its own
 * HttpClient. The getters read the body as text and deserialize it with Newtonsoft.Json; they log
 * any exception to the console and return null. The writers send the object as JSON and return the
 * record the server sends back, and they let exceptions reach the caller.
 */
using telegramLib.db;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Json;

namespace telegramLib.func
{
	public partial class alarmListUser
	{
		public class api
		{
			public class getData
			{
				/// <summary>
				/// Returns null when the request or the parsing throws, and also when the body is
				/// empty, because Newtonsoft deserializes an empty string to null. The body is
				/// parsed whatever the HTTP status is.
				/// </summary>
				public static async Task<telegramLib.db.alarmListUser> byId(long id, string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/alarmListUser/byId/{id},{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							// ReadAsStringAsync gives an empty string rather than null for an
							// empty body, so this test passes whenever the read succeeded.
							if (data != null)
							{
								telegramLib.db.alarmListUser resRetObj = JsonConvert.DeserializeObject<telegramLib.db.alarmListUser>(data);
								return resRetObj;
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(@"Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}

				/// <summary>
				/// Lists the recipients linked to one alarm. A failed call gives null, while an
				/// alarm with no recipients gives an empty list when the server returns [], so
				/// callers must handle the two cases separately.
				/// </summary>
				public static async Task<List<telegramLib.db.alarmListUser>> byAlarmId(long id, string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/alarmListUser/byAlarmId/{id},{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								List<telegramLib.db.alarmListUser> resRetObj = JsonConvert.DeserializeObject<List<telegramLib.db.alarmListUser>>(data);
								return resRetObj;
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(@"Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}
				/// <summary>
				/// Recipients the server reports as not yet sent; the backend decides which rows
				/// qualify, not this code.
				/// </summary>
				public static async Task<List<telegramLib.db.alarmListUser>> allNotSended(string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/alarmListUser/all/notSended/{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								List<telegramLib.db.alarmListUser> resRetObj = JsonConvert.DeserializeObject<List<telegramLib.db.alarmListUser>>(data);
								return resRetObj;
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(@"Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}

				public static async Task<List<telegramLib.db.alarmListUser>> all(string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/alarmListUser/all/{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								List<telegramLib.db.alarmListUser> resRetObj = JsonConvert.DeserializeObject<List<telegramLib.db.alarmListUser>>(data);
								return resRetObj;
							}
						}
					}
					catch (Exception ex)
					{
						Console.WriteLine(@"Exception Hit------------");
						Console.WriteLine(ex);
					}
					return null;
				}
			}
			public class putData
			{
				/// <summary>
				/// Sends inc as JSON with System.Text.Json through PostAsJsonAsync but reads the
				/// reply with Newtonsoft, so the type must map the same way under both serializers.
				/// The route also embeds inc through its ToString() output. Nothing is caught here,
				/// so an unreachable server throws to the caller.
				/// </summary>
				public static async Task<telegramLib.db.alarmListUser> putNewAsync(telegramLib.db.alarmListUser inc, string authString)
				{
					using HttpClient httpClient = new HttpClient();

					string route = globalConst.apiSrvCurrent() + $"/api/telegram/alarmListUser/new/{inc},{authString}";

					using HttpResponseMessage res = await httpClient.PostAsJsonAsync<telegramLib.db.alarmListUser>(route, inc);


					using (HttpContent content = res.Content)
					{
						string data = await content.ReadAsStringAsync();
						if (data != null)
						{
							telegramLib.db.alarmListUser resRetObj = JsonConvert.DeserializeObject<telegramLib.db.alarmListUser>(data);
							return resRetObj;
						}
					}

					return null;
				}
				/// <summary>
				/// Works the same way as putNewAsync but uses PUT on the modify route. Returns the
				/// server's copy of the record, or null for an empty reply.
				/// </summary>
				public static async Task<telegramLib.db.alarmListUser> putModifyAsync(telegramLib.db.alarmListUser inc, string authString)
				{
					using HttpClient httpClient = new HttpClient();

					string route = globalConst.apiSrvCurrent() + $"/api/telegram/alarmListUser/modify/{inc},{authString}";

					using HttpResponseMessage res = await httpClient.PutAsJsonAsync<telegramLib.db.alarmListUser>(route, inc);


					using (HttpContent content = res.Content)
					{
						string data = await content.ReadAsStringAsync();
						if (data != null)
						{
							telegramLib.db.alarmListUser resRetObj = JsonConvert.DeserializeObject<telegramLib.db.alarmListUser>(data);
							return resRetObj;
						}
					}

					return null;
				}
			}
		}
	}
}
