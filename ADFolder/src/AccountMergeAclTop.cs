/*
 * Gives a TreeViewBase the query and the per-row text for an account's merged folder-and-share
 * permissions. Each row can name two groups, one reached through the folder ACL (F fields) and one
 * through the share ACL (S fields). The key and the caption carry both in expanded mode, and only
 * the path with a combined ACL summary in compact mode.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class AccountMergeAclTop : TreeViewBase
	{
		public AccountMergeAclTop(string sAccountPath, bool bExpand, bool bCompax, string sFilter, long iDispCount)
			: base(sAccountPath, bExpand, bCompax, sFilter, iDispCount)
		{
		}
		internal override string sSql
		{
			get
			{
				return StoreTreeView.AccountMergeAclTop(this._bExpand, this._bCompax);
			}
		}
		internal override string sNodeKey
		{
			get
			{
				if (this._bExpand)
				{
					if (this._bCompax)
					{
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}",
							getDr("FolderPath"));
					}
					else
					{
						// The folder group and the share group are joined by a semicolon, so one
						// permission reached through different group pairs yields distinct keys.
						// For groups D1\E1\N1 and D2\E2\N2 the key ends "/D1\E1\N1;D2\E2\N2". Each
						// domain part becomes sDomainName when its Exp field equals it.
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}\\{2}\\{3}/{4}\\{5}\\{6};{7}\\{8}\\{9}",
							getDr("FolderPath"),
							getDr("AceType"),
							getDr("AccessMask"),
							getDr("AceFlags"),
							ADFolderUtil.sDomainName.Equals(getDr("FGroupExp")) ? ADFolderUtil.sDomainName : getDr("FGroupDomain"),
							getDr("FGroupExp"),
							getDr("FGroupName"),
							ADFolderUtil.sDomainName.Equals(getDr("SGroupExp")) ? ADFolderUtil.sDomainName : getDr("SGroupDomain"),
							getDr("SGroupExp"),
							getDr("SGroupName"));
					}
				}
				else
				{
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}\\{2}\\{3}",
						getDr("FolderPath"),
						getDr("AceType"),
						getDr("AccessMask"),
						getDr("AceFlags"));
				}
			}
		}
		internal override string sCaption
		{
			get
			{
				if (this._bExpand)
				{
					if (this._bCompax)
					{
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : {1}",
							getDr("FolderPath"),
							ADFolderUtil.cnvComplexAcls(getDr("ComplexAcls")));
					}
					else
					{
						// Adds " f[domain\name]" when the folder group differs from the account
						// and " s[domain\name]" when the share group does. Either, both or neither
						// may appear, and an entry granted to the account directly on both sides
						// shows only its permissions.
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : {1}{2}{3}",
							getDr("FolderPath"),
							ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")),
							getDr("FGroupDomain") + "\\" + getDr("FGroupExp") + "\\" + getDr("FGroupSID") != getDr("AccountDomain") + "\\" + getDr("AccountExp") + "\\" + getDr("AccountSID") ? " f[" + (ADFolderUtil.sDomainName.Equals(getDr("FGroupExp")) ? ADFolderUtil.sDomainName : getDr("FGroupDomain")) + "\\" + getDr("FGroupName") + "]" : "",
							getDr("SGroupDomain") + "\\" + getDr("SGroupExp") + "\\" + getDr("SGroupSID") != getDr("AccountDomain") + "\\" + getDr("AccountExp") + "\\" + getDr("AccountSID") ? " s[" + (ADFolderUtil.sDomainName.Equals(getDr("SGroupExp")) ? ADFolderUtil.sDomainName : getDr("SGroupDomain")) + "\\" + getDr("SGroupName") + "]" : "");
					}
				}
				else
				{
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : {1}",
						getDr("FolderPath"),
						ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")));
				}
			}
		}
		internal override string[] sIconNames
		{
			get
			{
				return new string[] { "FolderClose", "FolderOpen" };
			}
		}
		internal override bool bSubTree
		{
			get
			{
				return false;
			}
		}
	}
}
