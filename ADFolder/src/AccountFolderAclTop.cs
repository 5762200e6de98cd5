/*
 * Gives a TreeViewBase the query and the per-row text for an account's folder permissions. For
 * each row read through getDr it builds a node key and a caption. The expand flag adds the
 * granting group to both, and the compact flag narrows them to the folder with a combined ACL
 * summary. Nodes use folder icons and report no sub tree.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class AccountFolderAclTop : TreeViewBase
	{
		public AccountFolderAclTop(string sAccountPath, bool bExpand, bool bCompax, string sFilter, long iDispCount)
			: base(sAccountPath, bExpand, bCompax, sFilter, iDispCount)
		{
		}
		internal override string sSql
		{
			get
			{
				return StoreTreeView.AccountFolderAclTop(this._bExpand, this._bCompax);
			}
		}
		/// <summary>
		/// Expanded keys add the granting group, so two entries on one folder that differ only by
		/// group get separate keys; compact keys hold only the folder path.
		/// </summary>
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
						// Example: path P, type 0, mask 1, flags 2, group domain D, GroupExp E and
						// name N give "P/0\1\2/D\E\N". When GroupExp equals sDomainName,
						// sDomainName is used in place of D.
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}\\{2}\\{3}/{4}\\{5}\\{6}",
							getDr("FolderPath"),
							getDr("AceType"),
							getDr("AccessMask"),
							getDr("AceFlags"),
							ADFolderUtil.sDomainName.Equals(getDr("GroupExp")) ? ADFolderUtil.sDomainName : getDr("GroupDomain"),
							getDr("GroupExp"),
							getDr("GroupName"));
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
						// The bracketed group is added only when the group's domain, GroupExp and
						// SID joined differ from the account's, so an entry granted to the account
						// itself shows just its permissions.
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : {1}{2}",
							getDr("FolderPath"),
							ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")),
							getDr("GroupDomain") + "\\" + getDr("GroupExp") + "\\" + getDr("GroupSID") != getDr("AccountDomain") + "\\" + getDr("AccountExp") + "\\" + getDr("AccountSID") ? " [" + (ADFolderUtil.sDomainName.Equals(getDr("GroupExp")) ? ADFolderUtil.sDomainName : getDr("GroupDomain")) + "\\" + getDr("GroupName") + "]" : "");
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
