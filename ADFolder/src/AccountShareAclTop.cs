/*
 * Gives a TreeViewBase the query and the per-row text for an account's share permissions. It keys
 * and captions each row by SharePath and ACE fields, adds the granting group when expanded, and
 * narrows to a combined ACL summary when compact. Nodes use share icons and report no sub tree.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class AccountShareAclTop : TreeViewBase
	{
		public AccountShareAclTop(string sAccountPath, bool bExpand, bool bCompax, string sFilter, long iDispCount)
			: base(sAccountPath, bExpand, bCompax, sFilter, iDispCount)
		{
		}
		internal override string sSql
		{
			get
			{
				return StoreTreeView.AccountShareAclTop(this._bExpand, this._bCompax);
			}
		}
		/// <summary>
		/// Expanded keys add the group, so entries on one share that differ by group stay separate;
		/// compact keys are the share path alone.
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
							getDr("SharePath"));
					}
					else
					{
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}/{1}\\{2}\\{3}/{4}\\{5}\\{6}",
							getDr("SharePath"),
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
						getDr("SharePath"),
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
							getDr("SharePath"),
							ADFolderUtil.cnvComplexAcls(getDr("ComplexAcls")));
					}
					else
					{
						// The " [domain\name]" suffix appears only when the group's domain,
						// GroupExp and SID joined differ from the account's.
						return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : {1}{2}",
							getDr("SharePath"),
							ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")),
							getDr("GroupDomain") + "\\" + getDr("GroupExp") + "\\" + getDr("GroupSID") != getDr("AccountDomain") + "\\" + getDr("AccountExp") + "\\" + getDr("AccountSID") ? " [" + (ADFolderUtil.sDomainName.Equals(getDr("GroupExp")) ? ADFolderUtil.sDomainName : getDr("GroupDomain")) + "\\" + getDr("GroupName") + "]" : "");
					}
				}
				else
				{
					return string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} : {1}",
						getDr("SharePath"),
						ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")));
				}
			}
		}
		internal override string[] sIconNames
		{
			get
			{
				return new string[] { "ShareClose", "ShareOpen" };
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
