/*
 * Client for the backend REST endpoints that store alarms (allarm rows). Each call resolves the
 * live server through globalConst.apiSrvCurrent, builds a route that carries the id and the auth
 * string in one comma-joined path segment, and uses a new HttpClient. The readers parse the text
 * body with Newtonsoft.Json and turn any exception into a console log and a null result. The
 * writers post or put the object as JSON and return the server's reply, and exceptions propagate
 * to the caller.
 */
using telegramLib.db;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Json;

namespace telegramLib.func
{
	public partial class allarm
	{
		public class api
		{
			public class getData
			{
				/// <summary>
				/// Null means the call failed, the body was not valid JSON, or the body was empty,
				/// since an empty string deserializes to null. The HTTP status code is not
				/// consulted.
				/// </summary>
				public static async Task<telegramLib.db.allarm> byId(long id, string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/allarm/byId/{id},{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								telegramLib.db.allarm resRetObj = JsonConvert.DeserializeObject<telegramLib.db.allarm>(data);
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
				/// The local query in load.allByChatIdAndNotInTicket filters on sended == false and
				/// userId; here the server applies its own filter for the given id.
				/// </summary>
				public static async Task<List<telegramLib.db.allarm>> byClientUserIdAndNotSended(long id, string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/allarm/byClientUserIdAndNotSended/{id},{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								List<telegramLib.db.allarm> resRetObj = JsonConvert.DeserializeObject<List<telegramLib.db.allarm>>(data);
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
				/// Returns every alarm the server still reports as unsent; null signals failure
				/// rather than an empty queue.
				/// </summary>
				public static async Task<List<telegramLib.db.allarm>> allNotSended(string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/allarm/all/notSended/{authString}";
					try
					{
						using HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								List<telegramLib.db.allarm> resRetObj = JsonConvert.DeserializeObject<List<telegramLib.db.allarm>>(data);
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

				public static async Task<List<telegramLib.db.allarm>> all(string authString)
				{
					string route = globalConst.apiSrvCurrent() + $"/api/telegram/allarm/all/{authString}";
					try
					{
						HttpClient httpClient = new HttpClient();
						using (HttpResponseMessage res = await httpClient.GetAsync(route))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{
								List<telegramLib.db.allarm> resRetObj = JsonConvert.DeserializeObject<List<telegramLib.db.allarm>>(data);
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
				/// The body is written by System.Text.Json and the reply is read by Newtonsoft, so
				/// allarm must serialize the same way under both. The route also interpolates inc
				/// through ToString(). With no try block here, network and parsing errors reach the
				/// caller.
				/// </summary>
				public static async Task<telegramLib.db.allarm> putNewAsync(telegramLib.db.allarm inc, string authString)
				{
					using HttpClient httpClient = new HttpClient();

					string route = globalConst.apiSrvCurrent() + $"/api/telegram/allarm/new/{inc},{authString}";

					using HttpResponseMessage res = await httpClient.PostAsJsonAsync<telegramLib.db.allarm>(route, inc);


					using (HttpContent content = res.Content)
					{
						string data = await content.ReadAsStringAsync();
						if (data != null)
						{
							telegramLib.db.allarm resRetObj = JsonConvert.DeserializeObject<telegramLib.db.allarm>(data);
							return resRetObj;
						}
					}

					return null;
				}
				/// <summary>
				/// Uses PUT on the modify route and otherwise follows putNewAsync, returning the
				/// server's stored copy or null for an empty reply.
				/// </summary>
				public static async Task<telegramLib.db.allarm> putModifyAsync(telegramLib.db.allarm inc, string authString)
				{
					using HttpClient httpClient = new HttpClient();

					string route = globalConst.apiSrvCurrent() + $"/api/telegram/allarm/modify/{inc},{authString}";

					using HttpResponseMessage res = await httpClient.PutAsJsonAsync<telegramLib.db.allarm>(route, inc);


					using (HttpContent content = res.Content)
					{
						string data = await content.ReadAsStringAsync();
						if (data != null)
						{
							telegramLib.db.allarm resRetObj = JsonConvert.DeserializeObject<telegramLib.db.allarm>(data);
							return resRetObj;
						}
					}

					return null;
				}
			}
		}
	}
}
