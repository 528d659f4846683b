/*
 * Client side of the same user records. Each method builds a URL from the server address returned
 * by globalConst.apiSrvCurrent(), sends one HTTP request through a new HttpClient, and
 * deserializes the response body with Newtonsoft.Json into one record or a list. The id or value
 * and the auth string are joined by a comma in the last path segment. Read and delete methods
 * catch any exception, write it to the console and return null; the put methods have no catch, so
 * their exceptions reach the caller. Apart from byId and byValue, which return null on a
 * non-success status, the body is deserialized whatever the status code.
 */
using mikrotikNetworking.db;
using Newtonsoft.Json;
using pLib;
using System.Net.Http.Json;
using System.Text.Json;

namespace mikrotikNetworking.func;

public partial class owConnectorUser
{
	public class api
	{
		public class getData
		{
			public static async Task<db.owConnectorUser> byId(long id, string authString)
			{
				// Example: id 5 with auth "k" ends the path in "byId/5,k".
				string resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/byId/{id}{","}{authString}";

				try
				{
					using var httpClient = new HttpClient();

					using (var res = await httpClient.GetAsync(resourceAddress))
					using (var content = res.Content)
					{
						if (!res.IsSuccessStatusCode)
							return null;
						var data = await content.ReadAsStringAsync();
						if (data is not null)
						{
							var dataClass = JsonConvert.DeserializeObject<db.owConnectorUser>(data);

							return dataClass;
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

			public static async Task<List<db.owConnectorUser>> byTGUserId(long value, string authString)
			{
				string resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/byTGUserId/{value}{","}{authString}";

				try
				{
					using var httpClient = new HttpClient();

					using (var res = await httpClient.GetAsync(resourceAddress))
					using (var content = res.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data is not null)
						{
							var dataClass = JsonConvert.DeserializeObject<List<db.owConnectorUser>>(data);

							return dataClass;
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

			public static async Task<db.owConnectorUser> byValue(string value, string authString)
			{
				string resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/byValue/{value}{","}{authString}";

				try
				{
					using var httpClient = new HttpClient();

					using (var res = await httpClient.GetAsync(resourceAddress))
					using (var content = res.Content)
					{
						if (!res.IsSuccessStatusCode)
							return null;
						var data = await content.ReadAsStringAsync();
						if (data is not null)
						{
							var dataClass = JsonConvert.DeserializeObject<db.owConnectorUser>(data);

							return dataClass;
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

			public static async Task<List<db.owConnectorUser>> all(string authString)
			{
				// The list-all route has no comma, so the auth string alone is the last segment.
				string resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/all/{authString}";

				try
				{
					using var httpClient = new HttpClient();

					using (var res = await httpClient.GetAsync(resourceAddress))
					using (var content = res.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data is not null)
						{
							var dataClass = JsonConvert.DeserializeObject<List<db.owConnectorUser>>(data);

							return dataClass;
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
			public static async Task<db.owConnectorUser> putNewAsync(db.owConnectorUser inc, string authString)
			{
				using HttpClient client = new HttpClient();

				// {inc} puts the record's ToString() text into the path. The record is also sent
				// as the JSON body by PostAsJsonAsync, which uses System.Text.Json, while the
				// reply is read with Newtonsoft.
				var resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/new/{inc}{","}{authString}";

				using var res = await client.PostAsJsonAsync(resourceAddress, inc);

				using (var content = res.Content)
				{
					var data = await content.ReadAsStringAsync();
					if (data is not null)
					{
						var dataClass = JsonConvert.DeserializeObject<db.owConnectorUser>(data);

						return dataClass;
					}
				}

				return null;
			}

			public static async Task<db.owConnectorUser> putModifyAsync(db.owConnectorUser inc, string authString)
			{
				using HttpClient client = new HttpClient();

				var resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/modify/{inc}{","}{authString}";

				// Same shape as putNewAsync, but sends the record with PUT to the modify route.
				using var res = await client.PutAsJsonAsync(resourceAddress, inc);

				using (var content = res.Content)
				{
					var data = await content.ReadAsStringAsync();
					if (data is not null)
					{
						var dataClass = JsonConvert.DeserializeObject<db.owConnectorUser>(data);

						return dataClass;
					}
				}

				return null;
			}
		}

		public class delete
		{
			/// <summary>
			/// Deletes by id and returns whatever record the server sends back in the body.
			/// </summary>
			public static async Task<db.owConnectorUser> init(long inc, string authString)
			{
				using HttpClient client = new HttpClient();

				string resourceAddress = $"{await cybetix.mikrotik.func.globalConst.apiSrvCurrent()}/api/mikrotik/networking/owConnectorUser/delete/byId/{inc}{","}{authString}";

				try
				{
					using (var res = await client.DeleteAsync(resourceAddress))
					using (var content = res.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data is not null)
						{
							var dataClass = JsonConvert.DeserializeObject<db.owConnectorUser>(data);

							return dataClass;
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
}
