/*
 * Fills a WinForms TreeView, or the children of one TreeNode, from the rows of a database query,
 * with one node per row. TreeViewBase runs the query. It takes SQL text from the subclass's sSql
 * and turns each '$' into a numbered parameter filled from _sPath. It then reads the rows into the
 * shared dr field and, for each row, asks the subclass for a node key, a caption, icon names and
 * whether the node gets a subtree, handing them to ADFolderWinUtil.setTreeNodeAdd. Each subclass
 * pairs a Top query for the root level with an Expand query for one node's children, covering
 * folders, accounts, and folder, share or merged access entries. The per-row properties read dr
 * through getDr, so they work only while setTree's read loop is positioned on a row.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Data.Common;

namespace ADFolder
{
    /// <summary>
    /// The subclass supplies the query and maps the current row to node data; this class owns the
    /// connection, the parameters, the display cap and the caption filter.
    /// </summary>
    internal abstract class TreeViewBase
    {
        /// <summary>
        /// Reader for the query in progress. It is set only inside the private setTree and nulled
        /// in that method's finally block, so getDr and the row-mapping properties must not be
        /// called outside that read loop.
        /// </summary>
        private DbDataReader dr;

        /// <summary>
        /// Source of the '$' parameter values, used whole or split on backslashes, and the first
        /// field of sTag.
        /// </summary>
        internal string _sPath;
        /// <summary>
        /// Together with _bCompax, this chooses which query the ACL subclasses request and which
        /// key and caption layout they build; both flags appear as "1" or "0" in sTag.
        /// </summary>
        internal bool _bExpand;
        internal bool _bCompax;
        /// <summary>
        /// Maximum number of nodes added per load; 0 means no cap.
        /// </summary>
        internal long _iDispCount;
        /// <summary>
        /// Only rows whose caption contains this text, ignoring case, become nodes; null or empty
        /// keeps every row.
        /// </summary>
        internal string _sFilter;

        /// <summary>
        /// Used by the subclasses without their own constructor. Fields stay at their defaults:
        /// null path, both flags false, no cap and no filter.
        /// </summary>
        internal TreeViewBase()
        {
        }
        internal TreeViewBase(string sPath)
        {
            _sPath = sPath;
        }
        /// <summary>
        /// Only the ACL Top subclasses use this overload, since they alone read the flags, filter
        /// and cap.
        /// </summary>
        internal TreeViewBase(string sPath, bool bExpand, bool bCompax, string sFilter, long iDispCount)
        {
            _sPath = sPath;
            _bExpand = bExpand;
            _bCompax = bCompax;
            _sFilter = sFilter;
            _iDispCount = iDispCount;
        }

        /// <summary>
        /// Loads the root level. Existing nodes are cleared first and rows are added with no parent
        /// node. Tag is written only after loading succeeds, so if the query throws, the tree is
        /// left empty with its previous Tag.
        /// </summary>
        internal void setTree(TreeView oTree)
        {
            oTree.Nodes.Clear();
            setTree(oTree, null);
            // For example, path "\\srv\data" with expand on and compax off gives "\\srv\data", a
            // tab, "1", a tab, "0".
            oTree.Tag = sTag;
        }
        /// <summary>
        /// Loads the children of one node into the node's own TreeView.
        /// </summary>
        internal void setTree(TreeNode oNode)
        {
            // When the helper returns false, nothing is queried and the node is left as it is.
            if (!ADFolderWinUtil.removeChildDummyNode(oNode))
            {
                return;
            }
            setTree(oNode.TreeView, oNode);
        }

        /// <summary>
        /// Shared loader for both entry points: a null oNode means rows become root nodes,
        /// otherwise children of oNode. A new connection is opened for each call and closed by the
        /// using block.
        /// </summary>
        private void setTree(TreeView oTree, TreeNode oNode)
        {
            // The provider and connection string come from ADFolderStore, so the provider must be
            // registered with DbProviderFactories or GetFactory throws.
            DbProviderFactory dbFactory = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
            using (DbConnection dBase = dbFactory.CreateConnection())
            {
                dBase.ConnectionString = ADFolderStore.ConnectionString;
                dBase.Open();
                DbCommand sqlDbCmd = dBase.CreateCommand();
                // Each '$' in the subclass SQL marks one parameter. For example, "WHERE a=$ AND
                // b=$" splits into "WHERE a=", " AND b=" and "", which the loop joins as "@p0WHERE
                // a=@p1 AND b=@p2@p3".
                string sSqlFlow = sSql;
                string sSqlText = "";
                string[] sSqlFrags = sSqlFlow.Split('$');
                for (int iFrag = 0; iFrag < sSqlFrags.Length; iFrag++)
                {
                    sSqlText += string.Format("@p{0}{1}", iFrag, sSqlFrags[iFrag]);
                }
                // Every fragment, the first included, is prefixed with @p and its index. The first
                // fragment has no placeholder before it, so the leading "@p0" is cut off. The
                // trailing "@p3" from the example above stays, because the empty last fragment
                // still gets its prefix.
                sSqlText = sSqlText.Substring("@p0".Length);
                sqlDbCmd.CommandText = sSqlText;
                // SQL without any '$' runs with no parameters.
                if (0 <= sSqlFlow.IndexOf("$"))
                {
                    DbParameter sqlParam;
                    // The placeholder count is one less than the fragment count. Counts other than
                    // 1, 2 or 3 add no parameters here.
                    switch (sSqlFrags.Length - 1)
                    {
                        // With one placeholder, p1 is the whole _sPath.
                        case 1:
                            sqlParam = sqlDbCmd.CreateParameter();
                            sqlParam.ParameterName = "p1";
                            sqlParam.Value = _sPath;
                            sqlDbCmd.Parameters.Add(sqlParam);
                            break;
                        // With two placeholders, the path is split on backslashes and items 2 and
                        // 3 are used, as in a UNC share path: "\\srv\data" splits into "", "",
                        // "srv", "data", giving p1 = "srv" and p2 = "data". A path with fewer than
                        // four parts throws IndexOutOfRangeException here.
                        case 2:
                            string[] sSqlPath2 = _sPath.Split('\\');
                            sqlParam = sqlDbCmd.CreateParameter();
                            sqlParam.ParameterName = "p1";
                            sqlParam.Value = sSqlPath2[2];
                            sqlDbCmd.Parameters.Add(sqlParam);
                            sqlParam = sqlDbCmd.CreateParameter();
                            sqlParam.ParameterName = "p2";
                            sqlParam.Value = sSqlPath2[3];
                            sqlDbCmd.Parameters.Add(sqlParam);
                            break;
                        // With three placeholders, the first three backslash-separated parts are
                        // used: "A\B\C" gives p1 = "A", p2 = "B" and p3 = "C".
                        case 3:
                            string[] sSqlPath3 = _sPath.Split('\\');
                            sqlParam = sqlDbCmd.CreateParameter();
                            sqlParam.ParameterName = "p1";
                            sqlParam.Value = sSqlPath3[0];
                            sqlDbCmd.Parameters.Add(sqlParam);
                            sqlParam = sqlDbCmd.CreateParameter();
                            sqlParam.ParameterName = "p2";
                            sqlParam.Value = sSqlPath3[1];
                            sqlDbCmd.Parameters.Add(sqlParam);
                            sqlParam = sqlDbCmd.CreateParameter();
                            sqlParam.ParameterName = "p3";
                            sqlParam.Value = sSqlPath3[2];
                            sqlDbCmd.Parameters.Add(sqlParam);
                            break;
                    }
                }
                // Counts nodes actually added, not rows read, so rows removed by the filter do not
                // use up the cap.
                long nDispCount = 0;
                try
                {
                    dr = sqlDbCmd.ExecuteReader();
                    while (dr.Read())
                    {
                        // After the cap is reached, the remaining rows are still read but skipped.
                        if ((0 == _iDispCount) || (nDispCount < _iDispCount))
                        {
                            // sCaption is evaluated here on the current row, and again in the add
                            // call below.
                            if (String.IsNullOrEmpty(_sFilter) || 0 <= sCaption.IndexOf(_sFilter, StringComparison.CurrentCultureIgnoreCase))
                            {
                                ADFolderWinUtil.setTreeNodeAdd(oTree, oNode, sNodeKey, sCaption, sIconNames, bSubTree);
                                nDispCount++;
                            }
                        }
                    }
                    // A row-mapping property that throws, for example because a column is missing,
                    // ends the loop through the catch blocks below.
                    dr.Close();
                }
                catch (DbException ex)
                {
                    // A query that cannot run (no tables yet, say) is reported as MyException,
                    // which the form shows as a message.
                    if (null != dr) { if (!dr.IsClosed) { dr.Close(); } }
                    throw new MyException("データファイルが参照できません。", ex);
                }
                catch
                {
                    // Any other failure closes the reader and is rethrown unchanged.
                    if (null != dr) { if (!dr.IsClosed) { dr.Close(); } }
                    throw;
                }
                finally
                {
                    // Runs on every path. Once dr is nulled, getDr has no reader to read until the
                    // next load.
                    if (null != dr) { dr.Dispose(); }
                    dr = null;
                    sqlDbCmd.Dispose();
                    sqlDbCmd = null;
                }
            }
        }

        /// <summary>
        /// Reads the named column of the current row as text. A database null becomes an empty
        /// string through DBNull.ToString, which is why callers test with IsNullOrEmpty. An unknown
        /// column name makes the reader throw.
        /// </summary>
        internal string getDr(string sField)
        {
            return dr[sField].ToString();
        }

        /// <summary>
        /// Default for rows with no icons; the overrides return two names, the same one twice when
        /// the icon does not change.
        /// </summary>
        internal virtual string[] sIconNames
        {
            get
            {
                return null;
            }
        }
        /// <summary>
        /// By default every node may get a subtree; account-based subclasses allow one only for
        /// groups.
        /// </summary>
        internal virtual bool bSubTree
        {
            get { return true; }
        }
        /// <summary>
        /// Tab-separated path, expand flag and compax flag, stored in the TreeView's Tag by the
        /// root-level load.
        /// </summary>
        internal virtual string sTag
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}\t{1}\t{2}", _sPath, _bExpand ? "1" : "0", _bCompax ? "1" : "0");
            }
        }
        /// <summary>
        /// SQL text in which each '$' marks a parameter to be filled from _sPath.
        /// </summary>
        internal abstract string sSql
        {
            get;
        }
        /// <summary>
        /// Key for the node built from the current row; it must be computed while dr is on that
        /// row.
        /// </summary>
        internal abstract string sNodeKey
        {
            get;
        }
        internal abstract string sCaption
        {
            get;
        }
    }

    /// <summary>
    /// Root level of share nodes, keyed by the SharePath column.
    /// </summary>
    internal class FolderTreeTop : TreeViewBase
    {
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.FolderTreeTop();
            }
        }
        internal override string sNodeKey
        {
            get
            {
                return getDr("SharePath");
            }
        }
        /// <summary>
        /// For example, SharePath "\\srv\data" with xCaption "Docs" gives "\\srv\data [Docs]"; an
        /// empty xCaption shows the path alone.
        /// </summary>
        internal override string sCaption
        {
            get
            {
                return String.IsNullOrEmpty(getDr("xCaption")) ? sNodeKey :
                    string.Format(CultureInfo.CurrentCulture, "{0} [{1}]", sNodeKey, getDr("xCaption"));
            }
        }
        /// <summary>
        /// The two names are passed to setTreeNodeAdd in this order.
        /// </summary>
        internal override string[] sIconNames { get { return new string[2] { "ShareClose", "ShareOpen" }; } }
    }
    /// <summary>
    /// Children of one folder, keyed by the FolderPath column and labelled with the xFolderName
    /// column.
    /// </summary>
    internal class FolderTreeExpand : TreeViewBase
    {
        internal FolderTreeExpand(string sFolderPath) : base(sFolderPath) { }
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.FolderTreeExpand();
            }
        }
        internal override string sNodeKey
        {
            get
            {
                return getDr("FolderPath");
            }
        }
        internal override string sCaption
        {
            get
            {
                return getDr("xFolderName");
            }
        }
        internal override string[] sIconNames { get { return new string[2] { "FolderClose", "FolderOpen" }; } }
    }
    /// <summary>
    /// Root level of account domains, keyed by the AccountDomain column.
    /// </summary>
    internal class AccountTreeTop : TreeViewBase
    {
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.AccountTreeTop();
            }
        }
        internal override string sNodeKey
        {
            get
            {
                return getDr("AccountDomain");
            }
        }
        internal override string sCaption
        {
            get
            {
                // For example, domain "CORP" with type "Domain" gives "CORP (Domain)".
                return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", sNodeKey, getDr("xDomainType"));
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                // "DomainGroup" only when xDomainType is exactly "Domain"; any other value, empty
                // included, gives "LocalGroup".
                string sIconName = (!string.IsNullOrEmpty(getDr("xDomainType")) && "Domain".Equals(getDr("xDomainType"))) ? "DomainGroup" : "LocalGroup";
                return new string[2] { sIconName, sIconName };
            }
        }
    }
    /// <summary>
    /// Members under one account node; each row keys its node as three backslash-separated parts.
    /// </summary>
    internal class AccountTreeExpand : TreeViewBase
    {
        internal AccountTreeExpand(string sAccountPath) : base(sAccountPath) { }
        internal override string sSql
        {
            get
            {
                // Unlike the other subclasses, this one passes _sPath into the SQL builder as well
                // as into any '$' parameters.
                return ADFolderStore.StoreTreeView.AccountTreeExpand(_sPath);
            }
        }
        internal override string sNodeKey
        {
            get
            {
                // If the row's xAccountExp equals ADFolderUtil.sDomainName, that name is used as
                // the first part instead of the row's xAccountDomain.
                return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                    ADFolderUtil.sDomainName.Equals(getDr("xAccountExp")) ? ADFolderUtil.sDomainName : getDr("xAccountDomain"), getDr("xAccountExp"), getDr("xAccountSID")
                    );
            }
        }
        internal override string sCaption
        {
            get
            {
                return ADFolderUtil.cnvAccountFullCaption(null, getDr("xAccountExp"), getDr("xAccountSID"), getDr("xAccountName"), getDr("FullName"));
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                // The | binds tighter than &&, so this is true only when AccountClass is "Group"
                // or "LocalGroup"; only such rows can be expanded further.
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
    /// <summary>
    /// Root level of access entries for a folder. The expand and compact flags, the caption filter
    /// and the node cap all apply here.
    /// </summary>
    internal class FolderAccountAclTop : TreeViewBase
    {
        internal FolderAccountAclTop(string sFolderPath, bool bExpand, bool bCompax, string sFilter, long iDispCount) : base(sFolderPath, bExpand, bCompax, sFilter, iDispCount) { }
        internal override string sSql
        {
            get
            {
                // The flags are passed on so the query returns the columns that this mode's key
                // and caption read: ComplexAcls in compact mode, and the xGroup columns in
                // expanded mode. A missing column makes getDr throw during the load.
                return ADFolderStore.StoreTreeView.FolderAccountAclTop(_bExpand, _bCompax);
            }
        }
        internal override string sNodeKey
        {
            get
            {
                // There are three key shapes. Compact gives one key per account (domain\exp\sid).
                // Expanded without compact adds the entry's type, mask and flags after "/", then
                // the group after a second "/". Not expanded gives the account and entry only.
                if (_bExpand)
                {
                    if (_bCompax)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                            ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                            getDr("AccountExp"), getDr("AccountSID")
                            );
                    }
                    else
                    {
                        // The group part uses the same rule as the account part: when xGroupExp
                        // equals sDomainName, that name replaces xGroupDomain.
                        return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}/{3}\\{4}\\{5}/{6}\\{7}\\{8}",
                            ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                            getDr("AccountExp"), getDr("AccountSID"), getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"),
                            ADFolderUtil.sDomainName.Equals(getDr("xGroupExp")) ? ADFolderUtil.sDomainName : getDr("xGroupDomain"),
                            getDr("xGroupExp"), getDr("xGroupName")
                            );
                    }
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}/{3}\\{4}\\{5}",
                        ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                        getDr("AccountExp"), getDr("AccountSID"), getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")
                        );
                }
            }
        }
        /// <summary>
        /// The caption is the account caption, then " : ", then either the combined ACL text in
        /// compact mode or the text of one entry made from type, mask and flags.
        /// </summary>
        internal override string sCaption
        {
            get
            {
                if (_bExpand)
                {
                    if (_bCompax)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0} : {1}",
                            ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                            ,
                            ADFolderUtil.cnvComplexAcls(getDr("ComplexAcls"))
                            );
                    }
                    else
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0} : {1}{2}",
                            ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                            ,
                            ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"))
                            ,
                            getDr("xGroupDomain") + "\\" + getDr("xGroupName") != (getDr("AccountDomain") + "\\" + getDr("AccountName")) ? " [" + getDr("xGroupDomain") + "\\" + getDr("xGroupName") + "]" : ""
                            );
                    }
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} : {1}",
                        ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                        ,
                        ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"))
                        );
                }
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
    /// <summary>
    /// Members under one account node in the folder ACL tree; the key is built the same way as in
    /// AccountTreeExpand.
    /// </summary>
    internal class FolderAccountAclExpand : TreeViewBase
    {
        internal FolderAccountAclExpand(string sAccountPath) : base(sAccountPath) { }
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.FolderAccountAclExpand();
            }
        }
        internal override string sNodeKey
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                    ADFolderUtil.sDomainName.Equals(getDr("xAccountExp")) ? ADFolderUtil.sDomainName : getDr("xAccountDomain"),
                    getDr("xAccountExp"),
                    getDr("xAccountSID")
                    );
            }
        }
        internal override string sCaption
        {
            get
            {
                // This passes the row's domain, whereas AccountTreeExpand passes null as the first
                // argument.
                return ADFolderUtil.cnvAccountFullCaption(getDr("xAccountDomain"), getDr("xAccountExp"), getDr("xAccountSID"), getDr("xAccountName"), getDr("FullName"));
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
    /// <summary>
    /// The same key, caption and icon rules as FolderAccountAclTop, applied to the share query's
    /// rows.
    /// </summary>
    internal class ShareAccountAclTop : TreeViewBase
    {
        internal ShareAccountAclTop(string sSharePath, bool bExpand, bool bCompax, string sFilter, long iDispCount) : base(sSharePath, bExpand, bCompax, sFilter, iDispCount) { }
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.ShareAccountAclTop(_bExpand, _bCompax);
            }
        }
        internal override string sNodeKey
        {
            get
            {
                if (_bExpand)
                {
                    if (_bCompax)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                            ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                            getDr("AccountExp"), getDr("AccountSID")
                            );
                    }
                    else
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}/{3}\\{4}\\{5}/{6}\\{7}\\{8}",
                            ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                            getDr("AccountExp"), getDr("AccountSID"), getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"),
                            ADFolderUtil.sDomainName.Equals(getDr("xGroupExp")) ? ADFolderUtil.sDomainName : getDr("xGroupDomain"),
                            getDr("xGroupExp"), getDr("xGroupName")
                            );
                    }
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}/{3}\\{4}\\{5}",
                        ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                        getDr("AccountExp"), getDr("AccountSID"), getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")
                        );
                }
            }
        }
        internal override string sCaption
        {
            get
            {
                if (_bExpand)
                {
                    if (_bCompax)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0} : {1}",
                            ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                            ,
                            ADFolderUtil.cnvComplexAcls(getDr("ComplexAcls"))
                            );
                    }
                    else
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0} : {1}{2}",
                            ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                            ,
                            ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"))
                            ,
                            getDr("xGroupDomain") + "\\" + getDr("xGroupName") != (getDr("AccountDomain") + "\\" + getDr("AccountName")) ? " [" + getDr("xGroupDomain") + "\\" + getDr("xGroupName") + "]" : ""
                            );
                    }
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} : {1}",
                        ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                        ,
                        ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"))
                        );
                }
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
    /// <summary>
    /// Members under one account node in the share ACL tree.
    /// </summary>
    internal class ShareAccountAclExpand : TreeViewBase
    {
        internal ShareAccountAclExpand(string sAccountPath) : base(sAccountPath) { }
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.ShareAccountAclExpand();
            }
        }
        internal override string sNodeKey
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                    ADFolderUtil.sDomainName.Equals(getDr("xAccountExp")) ? ADFolderUtil.sDomainName : getDr("xAccountDomain"),
                    getDr("xAccountExp"),
                    getDr("xAccountSID")
                    );
            }
        }
        internal override string sCaption
        {
            get
            {
                return ADFolderUtil.cnvAccountFullCaption(getDr("xAccountDomain"), getDr("xAccountExp"), getDr("xAccountSID"), getDr("xAccountName"), getDr("FullName"));
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
    /// <summary>
    /// Same modes as the folder and share Top classes, except that the expanded key and caption
    /// carry two group sources, from the F and S column sets.
    /// </summary>
    internal class MergeAccountAclTop : TreeViewBase
    {
        internal MergeAccountAclTop(string sFolderPath, bool bExpand, bool bCompax, string sFilter, long iDispCount) : base(sFolderPath, bExpand, bCompax, sFilter, iDispCount) { }
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.MergeAccountAclTop(_bExpand, _bCompax);
            }
        }
        internal override string sNodeKey
        {
            get
            {
                if (_bExpand)
                {
                    if (_bCompax)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                            ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                            getDr("AccountExp"), getDr("AccountSID")
                            );
                    }
                    else
                    {
                        // The F group and S group parts are separated by ";". When FGroupExp or
                        // SGroupExp equals sDomainName, that name replaces the group's domain.
                        return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}/{3}\\{4}\\{5}/{6}\\{7}\\{8};{9}\\{10}\\{11}",
                            ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                            getDr("AccountExp"), getDr("AccountSID"), getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"),
                            ADFolderUtil.sDomainName.Equals(getDr("FGroupExp")) ? ADFolderUtil.sDomainName : getDr("FGroupDomain"), getDr("FGroupExp"), getDr("FGroupName"),
                            ADFolderUtil.sDomainName.Equals(getDr("SGroupExp")) ? ADFolderUtil.sDomainName : getDr("SGroupDomain"), getDr("SGroupExp"), getDr("SGroupName")
                            );
                    }
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}/{3}\\{4}\\{5}",
                        ADFolderUtil.sDomainName.Equals(getDr("AccountExp")) ? ADFolderUtil.sDomainName : getDr("AccountDomain"),
                        getDr("AccountExp"), getDr("AccountSID"), getDr("AceType"), getDr("AccessMask"), getDr("AceFlags")
                        );
                }
            }
        }
        internal override string sCaption
        {
            get
            {
                if (_bExpand)
                {
                    if (_bCompax)
                    {
                        return string.Format(CultureInfo.CurrentCulture, "{0} : {1}",
                            ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                            ,
                            ADFolderUtil.cnvComplexAcls(getDr("ComplexAcls"))
                            );
                    }
                    else
                    {
                        // Each source gets its own suffix, " f[domain\name]" or " s[domain\name]".
                        // A suffix appears only when that group's domain\exp\SID differs from the
                        // account's, so an entry given to the account directly on both sides shows
                        // none.
                        return string.Format(CultureInfo.CurrentCulture, "{0} : {1}{2}{3}",
                            ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                            ,
                            ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"))
                            ,
                            getDr("FGroupDomain") + "\\" + getDr("FGroupExp") + "\\" + getDr("FGroupSID") != getDr("AccountDomain") + "\\" + getDr("AccountExp") + "\\" + getDr("AccountSID")
                            ? " f[" + (ADFolderUtil.sDomainName.Equals(getDr("FGroupExp")) ? ADFolderUtil.sDomainName : getDr("FGroupDomain")) + "\\" + getDr("FGroupName") + "]" : ""
                           ,
                            getDr("SGroupDomain") + "\\" + getDr("SGroupExp") + "\\" + getDr("SGroupSID") != getDr("AccountDomain") + "\\" + getDr("AccountExp") + "\\" + getDr("AccountSID")
                            ? " s[" + (ADFolderUtil.sDomainName.Equals(getDr("SGroupExp")) ? ADFolderUtil.sDomainName : getDr("SGroupDomain")) + "\\" + getDr("SGroupName") + "]" : ""
                            );
                    }
                }
                else
                {
                    return string.Format(CultureInfo.CurrentCulture, "{0} : {1}",
                        ADFolderUtil.cnvAccountFullCaption(getDr("AccountDomain"), getDr("AccountExp"), getDr("AccountSID"), getDr("AccountName"), getDr("FullName"))
                        ,
                        ADFolderUtil.cnvAclCacls(getDr("AceType"), getDr("AccessMask"), getDr("AceFlags"))
                        );
                }
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
    /// <summary>
    /// Members under one account node in the merged ACL tree.
    /// </summary>
    internal class MergeAccountAclExpand : TreeViewBase
    {
        internal MergeAccountAclExpand(string sAccountPath) : base(sAccountPath) { }
        internal override string sSql
        {
            get
            {
                return ADFolderStore.StoreTreeView.MergeAccountAclExpand();
            }
        }
        internal override string sNodeKey
        {
            get
            {
                return string.Format(CultureInfo.CurrentCulture, "{0}\\{1}\\{2}",
                    ADFolderUtil.sDomainName.Equals(getDr("xAccountExp")) ? ADFolderUtil.sDomainName : getDr("xAccountDomain"),
                    getDr("xAccountExp"),
                    getDr("xAccountSID")
                    );
            }
        }
        internal override string sCaption
        {
            get
            {
                return ADFolderUtil.cnvAccountFullCaption(getDr("xAccountDomain"), getDr("xAccountExp"), getDr("xAccountSID"), getDr("xAccountName"), getDr("FullName"));
            }
        }
        internal override string[] sIconNames
        {
            get
            {
                string sIconName = ADFolderUtil.cnvAccountIconName(getDr("DomainType"), getDr("AccountClass"), getDr("UserFlags"), getDr("ExpireDate"));
                return new string[2] { sIconName, sIconName };
            }
        }
        internal override bool bSubTree
        {
            get
            {
                return (!string.IsNullOrEmpty(getDr("AccountClass")) && "Group".Equals(getDr("AccountClass")) | "LocalGroup".Equals(getDr("AccountClass")));
            }
        }
    }
}
