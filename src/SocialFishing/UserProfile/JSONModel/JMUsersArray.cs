/*
 * Wraps a list of JMUser accounts that starts empty. Unlike the other models here, it has no JSON
 * constructor.
 */
using System.Collections.Generic;
using JsonCSharpClassGenerator;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxleNor;

namespace SocialFishing.UserProfile.JSONModel
{
	public class JMUsersArray
	{

		public List<JMUser> accounts;

		public JMUsersArray()
		{
			this.accounts = new List<JMUser>();
		}
	}
}
