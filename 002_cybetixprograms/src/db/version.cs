/*
 * Describes one build of a program: its number, stage flags, file path and change notes. programm
 * is the navigation for programmId; dtAdded is the only nullable date and, like the flags, is set
 * by the caller and never generated.
 */
using System;

namespace cybetix.programs.db
{
	public class version
	{
		public version()
		{
		}

		public virtual long Id
		{
			get;
			set;
		}

		public virtual long number
		{
			get;
			set;
		}

		public virtual bool reliase
		{
			get;
			set;
		}

		public virtual bool preReliase
		{
			get;
			set;
		}

		public virtual bool beta
		{
			get;
			set;
		}

		public virtual bool alpha
		{
			get;
			set;
		}

		public virtual bool dev
		{
			get;
			set;
		}

		public virtual long programmId
		{
			get;
			set;
		}

		public virtual string filePath
		{
			get;
			set;
		}

		public virtual string changesNew
		{
			get;
			set;
		}

		public virtual string changesModify
		{
			get;
			set;
		}

		public DateTime? dtAdded
		{
			get;
			set;
		}

		public virtual programm programm
		{
			get;
			set;
		}
	}
}
