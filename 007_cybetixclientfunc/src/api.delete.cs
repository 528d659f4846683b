/*
 * Deletes a work group by id through an HTTP DELETE on the byId route and returns the server's
 * reply parsed as a db.workGroup; any exception is logged to the console and yields null.
 */
using System;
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
			public class delete
			{

				//DELETE
				public static async Task<db.workGroup?> init(long inc, string authString)
				{
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/byId/{inc},{authString}";
					using HttpClient client = new HttpClient();

					try
					{
						//обработка ответа сервера res.Content != null
						using (HttpResponseMessage res = await client.DeleteAsync(INC))
						using (HttpContent content = res.Content)
						{
							// The reply is parsed regardless of status, so null can mean either a
							// failed call or an empty reply.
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
			}
		}
	}
}
