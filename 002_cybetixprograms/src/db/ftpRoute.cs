/*
 * Holds one file-server route's address, port and credentials as text, plus a backUp flag that new
 * instances start at false.
 */
namespace cybetix.programs.db
{
	public class ftpRoute
	{
		public ftpRoute()
		{
			backUp = false;
		}

		public virtual long Id
		{
			get;
			set;
		}

		public string ip
		{
			get;
			set;
		}

		public string port
		{
			get;
			set;
		}

		public string login
		{
			get;
			set;
		}

		public string password
		{
			get;
			set;
		}

		public bool backUp
		{
			get;
			set;
		}
	}
}
