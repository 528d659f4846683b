/*
 * Describes one licence of a program for a client, with a user limit, an expiry date and flags.
 * New instances start with ifVPNAllow false and an empty usage list, so adding usage records needs
 * no null check.
 */
using System;
using System.Collections.Generic;

namespace cybetix.programs.db
{
	public class programmToClient
	{
		public programmToClient()
		{
			ifVPNAllow = false;
			clientUserProgrammUses = new List<clientUserProgrammUse>();
		}

		public virtual long Id
		{
			get;
			set;
		}

		public virtual DateTime validThru
		{
			get;
			set;
		}

		public virtual bool permament
		{
			get;
			set;
		}

		public virtual long programmId
		{
			get;
			set;
		}

		public virtual long clientId
		{
			get;
			set;
		}

		public virtual long userCount
		{
			get;
			set;
		}

		public virtual bool? onlyAdmin
		{
			get;
			set;
		}

		public bool ifVPNAllow
		{
			get;
			set;
		}




		public virtual IList<clientUserProgrammUse> clientUserProgrammUses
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
