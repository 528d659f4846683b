/*
 * Sends a work group to the web API, with POST for a new record and PUT for changes, and returns
 * the server's reply parsed with Newtonsoft.Json. The object goes out as a JSON body through
 * System.Net.Http.Json, while the token is placed in the URL. Unlike the read methods there is no
 * catch, so network or parse failures reach the caller as exceptions.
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
			public class putData
			{

				//POST
				public static async Task<db.workGroup?> putNewAsync(db.workGroup inc, string authString)
				{
					
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/new/{inc},{authString}";
					using HttpClient client = new HttpClient();
					//отправляем данные
					HttpResponseMessage res = await client.PostAsJsonAsync(INC, inc);
					//проверs ответ сервера res.Content != null
					using (HttpContent content = res.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data != null)
						{
							// The returned object is a new instance built from the response, not
							// inc, so values set by the server appear only here.
							var t = JsonConvert.DeserializeObject<db.workGroup>(data);

							return t;
						}
					}
					return null;
				}
				
				
				//PUT
				public static async Task<db.workGroup?> putModifyAsync(db.workGroup inc, string authString)
				{
					//Инициализация строки
					string INC = $"{await pLib.globalConst.apiSrvCurrent(true) }/api/client/workGroup/modify/{inc},{authString}";
					using HttpClient client = new HttpClient();
					//отправляем данные
					HttpResponseMessage res = await client.PutAsJsonAsync(INC, inc);
					//проверs ответ сервера res.Content != null
					using (HttpContent content = res.Content)
					{
						var data = await content.ReadAsStringAsync();
						if (data != null)
						{
							var t = JsonConvert.DeserializeObject<db.workGroup>(data);

							return t;
						}
					}
					return null;
				}

			}
		}
	}
}
