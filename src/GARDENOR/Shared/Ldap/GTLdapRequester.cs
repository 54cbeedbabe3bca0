namespace GARDENOR.Shared.Ldap;

using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;

using NLog;

using GARDENOR.Shared.Config;
using global::Shared.Extensions;
using global::Shared.Util;

public static class GTLdapRequester {
	/// <summary>
	/// The logger
	/// </summary>
	private static readonly Logger Logger = LogManager.GetCurrentClassLogger ();

	/// <summary>
	/// Gets the groups for current user.
	/// </summary>
	public static void GetGroupsForCurrentUser () {
		// Lookup failures are logged at debug level only, so the info lines bracket the attempt
		// either way.
		Logger.Info ("Request LDAP");
		try {
			GetGroupsForUser (GTAppUtil.GetUserName ());
		} catch (Exception e) { Logger.Debug (e); }
		Logger.Info ("LDAP finished");
	}

	/// <summary>
	/// Gets the groups for a user name.
	/// </summary>
	/// <param name="name">The name of the user.</param>
	public static void GetGroupsForUser (string name) {
		try {
			// Binds to the current machine's domain; throws off-domain, which is caught below and
			// leaves the stored groups unrefreshed.
			using var context = new PrincipalContext (ContextType.Domain);
			using var user = UserPrincipal.FindByIdentity (context, name);
			// An unknown user yields an empty list, which is still passed on to replace the
			// earlier result.
			var groups = user?.GetAuthorizationGroups ().ToList () ?? new List<Principal> ();
			GTConfigDb.Instance.RefreshLdapResult (groups);
		} catch (Exception e) { Logger.Debug (e); }
	}

	/// <summary>
	/// Gets the member of group.
	/// </summary>
	/// <param name="query">The query.</param>
	public static IEnumerable<UserPrincipal> GetMemberOfGroup (string query) {
		try {
			// Expects a distinguished name starting with "CN=name,"; the first component's value
			// becomes the group name. For "CN=Testers,OU=Labs,DC=x" it is "Testers". A malformed
			// query throws and returns an empty list.
			var groupName = query.Split (',') [0].Split ('=') [1].Trim ();
			using var context = new PrincipalContext (ContextType.Domain);
			using var group = new GroupPrincipal (context, groupName);
			using var searcher = new PrincipalSearcher (group);
			foreach (var principal in searcher.FindAll ()) {
				// The name search can match groups in other containers, so only the one whose full
				// distinguished name equals the whole query is accepted.
				if (principal is not GroupPrincipal gp || !string.Equals (gp.DistinguishedName, query,
					StringComparison.OrdinalIgnoreCase)) { continue; }
				// Materialised before the context and searcher are disposed; members with empty
				// names are dropped.
				return gp.GetMembers ().OfType<UserPrincipal> ().Where (principal => !principal.Name.IsEmpty ()).ToList ();
			}
			Logger.Info ("Invalid Group Name: {0}", groupName);
		} catch (Exception e) { Logger.Debug (e); }
		return new List<UserPrincipal> ();
	}

	/// <summary>
	/// Gets the members of a group.
	/// </summary>
	/// <param name="groupName">Name of the group.</param>
	public static IEnumerable<UserPrincipal> ListGroup (string groupName) {
		try {
			using var context = new PrincipalContext (ContextType.Domain);
			using var group = new GroupPrincipal (context, groupName);
			using var searcher = new PrincipalSearcher (group);
			// Takes the first match by name alone, without checking the container.
			var groupFound = searcher.FindOne ();
			if (groupFound is GroupPrincipal groupPrincipal) {
				return groupPrincipal.GetMembers ().OfType<UserPrincipal> ().Where (principal => !principal.Name.IsEmpty ()).ToList ();
			}
			Logger.Info ("Invalid Group Name: {0}", groupName);
		} catch (Exception e) { Logger.Debug (e); }
		return new List<UserPrincipal> ();
	}
}
