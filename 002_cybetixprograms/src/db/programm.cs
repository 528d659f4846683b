/*
 * Describes a program by name, folder and process text; licences and builds refer to it through
 * programmId.
 */
namespace cybetix.programs.db
{
	public class programm
	{
		public programm()
		{
		}

	
		public virtual long Id
		{
			get;
			set;
		}

		public virtual string name
		{
			get;
			set;
		}

		public virtual string folder
		{
			get;
			set;
		}

		public virtual string process
		{
			get;
			set;
		}
	}
}
