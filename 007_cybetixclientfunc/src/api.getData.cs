/*
 * Reads work groups from the web API over HTTP GET. Each method builds a URL from the current API
 * server base, a route and the auth token, then parses the response body with Newtonsoft.Json into
 * one db.workGroup or a list. The four methods share one shape and differ only in route and result
 * type. Any exception from the request or from parsing is written to the console and becomes a
 * null result, so callers must treat null as a failed read.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;

namespace cybetix.client.func
{
	public partial class workGroup
	{
		public partial class api
		{
			public class getData
			{
				private static readonly HttpClient sharedClient = new HttpClient();

				//GET
				public static async Task<db.workGroup?> byId(long id, string authString)
				{
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/byId/{id},{authString}";
					// The id and the auth token share the last path segment, joined by a comma.
					try
					{
						using (HttpResponseMessage res = await sharedClient.GetAsync(INC))
						using (HttpContent content = res.Content)
						{
							// The body is parsed whatever the status code; a reply that is not
							// valid JSON makes DeserializeObject throw, which the catch below
							// turns into null.
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{

								var t = JsonConvert.DeserializeObject<db.workGroup>(data);

								return t;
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

				//GET
				public static async Task<List<db.workGroup>?> all(string authString)
				{
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/all/{authString}";
					// Same request pattern as byId, but the token alone forms the last segment and
					// the body is read as a JSON array.
					try
					{
						using (HttpResponseMessage res = await sharedClient.GetAsync(INC))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{

								var t = JsonConvert.DeserializeObject<List<db.workGroup>>(data);

								return t;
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

				//GET
				public static async Task<List<db.workGroup>?> allByClientUserId(long id, string authString)
				{
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/all/byClientUserId/{id},{authString}";
					try
					{
						using (HttpResponseMessage res = await sharedClient.GetAsync(INC))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{

								var t = JsonConvert.DeserializeObject<List<db.workGroup>>(data);

								return t;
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


				//GET
				public static async Task<List<db.workGroup>?> allByClientId(long id, string authString)
				{
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/all/byClientId/{id},{authString}";
					// Lists the groups for one client id; a failure yields null as above.
					try
					{
						using (HttpResponseMessage res = await sharedClient.GetAsync(INC))
						using (HttpContent content = res.Content)
						{
							string data = await content.ReadAsStringAsync();
							if (data != null)
							{

								var t = JsonConvert.DeserializeObject<List<db.workGroup>>(data);

								return t;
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
		}
	}
}
