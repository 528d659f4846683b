/*
 * Row shape for grid display of work groups; DisplayName supplies the column headers for Id and
 * name.
 */
using cybetix.client.db;
using System.ComponentModel;

namespace cybetix.client.func
{
	public partial class workGroup
	{
		public class dataGridView
		{
			public class all
			{
				[DisplayName("№")]
				public long Id
				{
					get; set;
				}
				[DisplayName("Название")]
				public string name
				{
					get; set;
				}
			}
		}
	}
}
