/*
 * Builds the SQL text for a SQLite database file that records accounts, group memberships, shares,
 * folders and their access entries, together with tables derived from them. ADFolderStore holds
 * the connection string, a few dialect fragments and one nested class per table. Each table class
 * exposes its name, its column counts and static methods that return drop, create, insert and
 * select statements. Those scripts mark parameters with '$' and pass through cnvScriptParams,
 * which renumbers the markers as @p1, @p2 and so on and reports how many values must be bound, in
 * that order. StoreTreeView and StoreDataCsv build the view and export queries from the same table
 * names and fragments but leave their '$' markers as written. Nothing here opens a connection or
 * runs a statement; every member only returns strings.
 */
using System;

using System.IO;
using System.Reflection;

namespace ADFolder
{
    /// <summary>
    /// Container for the connection settings, the SQL fragment strings and the nested table and
    /// query classes. Every member shown is static, a constant or a nested type, so it holds no
    /// per-instance state and is used without creating an instance.
    /// </summary>
    public class ADFolderStore
    {
        /// <summary>
        /// Account class labels. Their values are the same strings that the tree queries test in
        /// AccountClass In ( 'User', 'Group', 'LocalGroup' ) and that InsertEveryScript tests as
        /// 'User'. Those queries spell the strings out instead of reading these constants, so
        /// changing a constant changes no SQL.
        /// </summary>
        private const string CGS_SID_TYPE_USER = "User";
        private const string CGS_SID_TYPE_GROUP = "Group";
        private const string CGS_SID_TYPE_ALIAS = "LocalGroup";

        /// <summary>
        /// ADO.NET provider name for SQLite, kept as a public mutable static. The SQL built in this
        /// class uses SQLite forms such as DateTime('now', 'localtime'), the || operator and
        /// IfNull, so this provider and the dialect fragments below have to agree.
        /// </summary>
        public static string providerInvariantName = "System.Data.SQLite";

        /// <summary>
        /// Computes the database location on every read: ADFolder.db in the folder that holds the
        /// executing assembly. The file therefore sits next to the program's assembly no matter
        /// what the current working directory is.
        /// </summary>
        public static string ConnectionString
        {
            get
            {
                // Assembly.Location is the full path of the loaded assembly file. GetDirectoryName
                // strips the file name and leaves a folder path that normally has no trailing
                // separator.
                string executablePath = Path.GetDirectoryName(
                    Assembly.GetExecutingAssembly().Location );
                // The file name is appended by plain string formatting, not Path.Combine, so the
                // separator is added here when it is missing. Without it a folder named bin would
                // become binADFolder.db, a file in the parent folder.
                if (! executablePath.EndsWith( "\\" )) {
                    executablePath += "\\";
                }

                // Data Source is the SQLite connection keyword for the file path. For a folder
                // X\bin the result is Data Source=X\bin\ADFolder.db. No other connection options
                // are set.
                return string.Format( "Data Source={0}ADFolder.db",
                    executablePath );
            }
        }

        private static string cnvScriptParams( string script, out int paramCount )
        {
            // Split keeps empty pieces, so adjacent markers and a marker at the very end each
            // still count. A script with no '$' yields a single piece. A null script throws
            // NullReferenceException here.
            string[] parts = script.Split( new char[] { '$' } );
            // N markers always produce N + 1 pieces, so the count is the number of pieces minus
            // one. For the drop and create scripts it is 0.
            paramCount = parts.Length - 1;

            string result = "";
            // Each piece, the first included, gets its own index as a prefix, so piece i follows
            // marker i. Piece 0 has no marker before it, and its prefix is removed below.
            for (int i = 0; i < parts.Length; i++) {
                result += string.Format( "@p{0}{1}", i, parts[i] );
            }

            // The result always begins with the three characters of "@p0", and this removes them.
            // A script without markers therefore comes back unchanged, and an empty script comes
            // back as an empty string.
            return result.Substring( "@p0".Length );
        }

        /// <summary>
        /// Dialect fragments spliced into the generated SQL. This one is SQLite's current local
        /// date and time, as text in the form YYYY-MM-DD HH:MM:SS. Insert scripts use it to fill
        /// GetDateTime when a row is written, while StartDateTime comes from a bound value. These
        /// fields are mutable statics read each time a script is built, so a change affects only
        /// scripts built afterwards.
        /// </summary>
        public static string scriptCmd_SystemDate = "DateTime('now', 'localtime')";
        /// <summary>
        /// SQLite string concatenation operator, used to build share paths and the labelled export
        /// values. Concatenating anything with NULL gives NULL, so any part not wrapped in the
        /// IsNull fragment makes the whole value NULL.
        /// </summary>
        public static string scriptCmd_Strcat = "||";
        /// <summary>
        /// Upper-case function used in ORDER BY clauses, so that names and paths sort without
        /// regard to ASCII letter case.
        /// </summary>
        public static string scriptCmd_UCase = "Upper";
        /// <summary>
        /// IfNull(x, '') replaces NULL with an empty string. The export queries wrap expression
        /// columns and joined account names in it, so an account with no name, or a LEFT JOIN with
        /// no match, still yields a value.
        /// </summary>
        public static string scriptCmd_IsNull = "IfNull";

        /// <summary>
        /// Numeric identifiers for the twelve tables; each table class below copies one of them
        /// into its StoreID field. The values start at 1, so default(StoreID), which is 0, matches
        /// no table.
        /// </summary>
        public enum StoreID : int
        {
              Accounts = 1
            , Members  = 2
            , Belongs  = 3
            , Shares   = 4
            , ShareAcl = 5
            , Folders  = 6
            , FolderAcl = 7

            , MergeAcl = 8
            , MergeBelongAcl = 9
            , ShareComplexAcl = 10
            , FolderComplexAcl = 11
            , MergeComplexAcl = 12
        };

        /// <summary>
        /// Base for the table classes. Every member is static, and static members cannot be
        /// virtual, so the same-named members declared in each derived class hide these rather than
        /// override them. Which one runs is fixed by the class named at the call site. A call made
        /// through MasterStore or TableTypeStore reaches these defaults, which return null scripts
        /// and zero counts.
        /// </summary>
        public abstract class MasterStore
        {
            /// <summary>
            /// No initializer and no static constructor assign it, so it keeps the value 0, which
            /// is not a named StoreID value. StoreName likewise stays null.
            /// </summary>
            public static readonly StoreID StoreID;
            public static readonly string StoreName;
            /// <summary>
            /// Zero here. Each table class sets ColumnsCount to its full column total, Seq and
            /// GetDateTime included, and sets its own KeyColumnCount; see the classes below.
            /// </summary>
            public static readonly int ColumnsCount = 0;
            public static readonly int KeyColumnCount = 0;

            /// <summary>
            /// Default that returns null both as the result and in the out parameter, with
            /// paramCount 0. Each derived class returns the same converted text both ways, so
            /// callers may read either one.
            /// </summary>
            public static string DropScript( out string script, out int paramCount )
            {
                script = null;
                paramCount = 0;

                return null;
            }

            /// <summary>
            /// Hidden in the same way by each table class's own CreateScript; this version runs
            /// only when it is called through a base class name.
            /// </summary>
            public static string CreateScript( out string script, out int paramCount )
            {
                script     = null;
                paramCount = 0;

                return null;
            }

            /// <summary>
            /// Default insert script; the null result means there is no statement to run when it is
            /// called through the base.
            /// </summary>
            public static string InsertScript( out string script, out int paramCount )
            {
                script     = null;
                paramCount = 0;

                return null;
            }
        };

        /// <summary>
        /// Empty intermediate base for the table classes. It adds no members, so what the table
        /// classes share is MasterStore's defaults plus the member names each class repeats.
        /// </summary>
        public abstract class TableTypeStore : MasterStore
        {
        };

        /// <summary>
        /// Accounts table: one row per account, identified by the triple AccountDomain, AccountExp,
        /// AccountSID. Other queries use the same triple as the join key to look up names, classes,
        /// flags and DomainType. As in every table class, the scripts are rebuilt on each call, and
        /// the converted text is both returned and placed in the out parameter.
        /// </summary>
        public class AccountsStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.Accounts;
            public static  string  StoreName         = "Accounts";
            /// <summary>
            /// Fourteen columns, Seq and GetDateTime included. InsertScript binds the other twelve.
            /// The rule of ColumnsCount minus 2 parameters holds for every insert script here that
            /// takes bound values; BelongsStore.InsertScript takes none.
            /// </summary>
            public static  int     ColumnsCount      = 14;
            /// <summary>
            /// Three key columns, matching the columns of the PIDX_Accounts index and of the Not
            /// Exists test in InsertScript: AccountDomain, AccountExp, AccountSID.
            /// </summary>
            public static  int     KeyColumnCount    = 3;

            /// <summary>
            /// DROP TABLE without IF EXISTS, so SQLite reports an error when the table is absent.
            /// Indexes created on the table are dropped with it. There are no markers, so
            /// paramCount is 0; the drop scripts of the other tables have the same shape.
            /// </summary>
            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Creates the table and its lookup index from one text that holds two statements
            /// separated by semicolons. Seq is declared Integer Primary Key, which in SQLite
            /// aliases the rowid, so inserts that leave Seq out get the next number assigned. The
            /// index is not UNIQUE, so duplicates are kept out only by the Not Exists test in
            /// InsertScript. All date columns are stored as Text.
            /// </summary>
            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , AccountDomain Text , DomainType Text "
                    + " , AccountExp Text , AccountSID Text , AccountName Text "
                    + " , AccountClass Text "
                    + " , FullName Text , Description Text "
                    + " , UserFlags Integer "
                    + " , ExpireDate Text "
                    + " , PasswordLastChanged Text "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX PIDX_" + StoreName + " "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   AccountDomain "
                    + " , DomainType "
                    + " , AccountExp , AccountSID , AccountName "
                    + " , AccountClass "
                    + " , FullName , Description "
                    + " , UserFlags "
                    + " , ExpireDate "
                    + " , PasswordLastChanged "
                    + " , StartDateTime , GetDateTime "
                    + " ) "
                    + "SELECT  "
                    + " $ _AccountDomain "
                    + " , $ _DomainType "
                    + " , $ _AccountExp , $ _AccountSID , $ _AccountName "
                    + " , $ _AccountClass "
                    + " , $ _FullName , $ _Description "
                    + " , $ _UserFlags "
                    + " , $ _ExpireDate "
                    + " , $ _PasswordLastChanged "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate
                    + " GetDateTime "
                    + "WHERE Not Exists ( "
                    + " SELECT * FROM " + StoreName + " x "
                    + " WHERE (x.AccountDomain = _AccountDomain) "
                    + " AND (x.AccountExp = _AccountExp) "
                    + " AND (x.AccountSID = _AccountSID) "
                    + ");"
                    ;
                // Gives paramCount 12, one for each '$' in the SELECT list; UserFlags, for
                // example, is @p9.
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Lists every account key triple, ordered by domain only, so the order within one
            /// domain is whatever SQLite returns. There are no parameters.
            /// </summary>
            public static string SelectSimpleScript( out string script, out int paramCount )
            {
                script =
                      "SELECT AccountDomain, AccountExp, AccountSID "
                    + "FROM " + StoreName + " "
                    + "ORDER BY AccountDomain;"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Finds account triples referenced elsewhere but missing from Accounts. The subquery
            /// gathers the group and member columns of Members, the account columns of ShareAcl and
            /// FolderAcl, and folder owners. For members it uses the group's domain, and for ACL
            /// and owner rows it uses ShareServer as the domain. The LEFT JOIN keeps every
            /// reference, and the Is Null test keeps those with no account row. Union All keeps
            /// duplicates, which Distinct then collapses. A reference with a NULL part never
            /// matches in the join, so it is always reported as unknown.
            /// </summary>
            public static string SelectUnKnownScript( out string script, out int paramCount )
            {
                script =
                      "SELECT "
                    + "Distinct x._AccountDomain AccountDomain, x._AccountExp AccountExp, x._AccountSID AccountSID "
                    + "FROM ( "
                    + " SELECT GroupDomain _AccountDomain, GroupExp _AccountExp, GroupSID _AccountSID "
                    + " FROM " + ADFolderStore.MembersStore.StoreName + " "
                    + "  Union All "
                    + " SELECT GroupDomain _AccountDomain, MemberExp _AccountExp, MemberSID _AccountSID "
                    + " FROM " + ADFolderStore.MembersStore.StoreName + " "
                    + "  Union All "
                    + " SELECT ShareServer _AccountDomain, AccountExp _AccountExp, AccountSID _AccountSID "
                    + " FROM " + ADFolderStore.ShareAclStore.StoreName + " "
                    + "  Union All "
                    + " SELECT ShareServer _AccountDomain, AccountExp _AccountExp, AccountSID _AccountSID "
                    + " FROM " + ADFolderStore.FolderAclStore.StoreName + " "
                    + "  Union All "
                    + " SELECT ShareServer _AccountDomain, OwnerExp _AccountExp, OwnerSID _AccountSID "
                    + " FROM " + ADFolderStore.FoldersStore.StoreName + " "
                    + ") x "
                    + " LEFT JOIN " + StoreName + " ac "
                    + "  ON ( x._AccountDomain = ac.AccountDomain ) "
                    + "   AND ( x._AccountExp = ac.AccountExp ) "
                    + "   AND ( x._AccountSID = ac.AccountSID ) "
                    + "WHERE ( ac.AccountSID Is Null )"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// Members table: one row per group and member pair, each side identified by a domain,
        /// expression and SID triple. BelongsStore.InsertScript derives Belongs rows from it, and
        /// the expand queries read it to list a group's direct members.
        /// </summary>
        public class MembersStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.Members;
            public static  string  StoreName         = "Members";
            /// <summary>
            /// Nine columns: Seq, the two triples and the two date columns. KeyColumnCount 6 covers
            /// the two triples, matching PIDX_Members and the Not Exists test.
            /// </summary>
            public static  int     ColumnsCount      = 9;
            public static  int     KeyColumnCount    = 6;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Besides the six-column PIDX index, it adds one index per side, so lookups that
            /// filter on a group triple or on a member triple alone each have an index that starts
            /// with their columns. Index names must be unique across the whole SQLite database,
            /// which is why each one includes the table name.
            /// </summary>
            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , GroupDomain Text , GroupExp Text , GroupSID Text "
                    + " , MemberDomain Text , MemberExp Text , MemberSID Text "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX PIDX_" + StoreName + " "
                    + "On " + StoreName + " "
                    + "( GroupDomain, GroupExp, GroupSID, "
                    + "  MemberDomain, MemberExp, MemberSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Group "
                    + "On " + StoreName + " "
                    + "( GroupDomain, GroupExp, GroupSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Member "
                    + "On " + StoreName + " "
                    + "( MemberDomain, MemberExp, MemberSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   GroupDomain , GroupExp , GroupSID "
                    + " , MemberDomain , MemberExp , MemberSID "
                    + " , StartDateTime , GetDateTime "
                    + " ) "
                    + "SELECT  "
                    + " $ _GroupDomain , $ _GroupExp , $ _GroupSID "
                    + " , $ _MemberDomain , $ _MemberExp , $ _MemberSID "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " _GetDateTime "
                    + "WHERE Not Exists ( "
                    + " SELECT * FROM " + StoreName + " x "
                    + " WHERE (x.GroupDomain = _GroupDomain) "
                    + " AND (x.GroupExp = _GroupExp) "
                    + " AND (x.GroupSID = _GroupSID) "
                    + " AND (x.MemberDomain = _MemberDomain) "
                    + " AND (x.MemberExp = _MemberExp) "
                    + " AND (x.MemberSID = _MemberSID) "
                    + ");"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertEveryScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   GroupDomain, GroupExp, GroupSID "
                    + " , MemberDomain, MemberExp, MemberSID "
                    + " , StartDateTime, GetDateTime "
                    + " ) "
                    + "SELECT ag.AccountDomain, ag.AccountExp, ag.AccountSID "
                    + " , am.AccountDomain, am.AccountExp, am.AccountSID "
                    + " , ag.StartDateTime, "
                    + scriptCmd_SystemDate + " "
                    + "FROM " + ADFolderStore.AccountsStore.StoreName + " ag, "
                    + " " + ADFolderStore.AccountsStore.StoreName + " am "
                    + "WHERE (ag.AccountSID = 'S-1-1-0') "
                    + " AND (am.AccountClass = 'User') "
                    + " AND ((ag.AccountDomain = am.AccountDomain) OR (am.AccountDomain = $))"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// Belongs table: for each account, the groups it belongs to. BelongFlg is 1 for membership
        /// rows and 0 for rows in which an account is listed as belonging to itself. The queries
        /// that expand an access entry to the accounts it reaches join through this table.
        /// </summary>
        public class BelongsStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.Belongs;
            public static  string  StoreName         = "Belongs";
            /// <summary>
            /// Ten columns: Seq, the account and belong triples, BelongFlg and the two dates.
            /// KeyColumnCount 6 covers the two triples that InsertRccScript compares.
            /// </summary>
            public static  int     ColumnsCount      = 10;
            public static  int     KeyColumnCount    = 6;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , AccountDomain Text , AccountExp Text , AccountSID Text "
                    + " , BelongDomain Text , BelongExp Text , BelongSID Text "
                    + " , BelongFlg Integer , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX PIDX_" + StoreName + " "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID, "
                    + "  BelongDomain, BelongExp, BelongSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Belong "
                    + "On " + StoreName + " "
                    + "( BelongDomain, BelongExp, BelongSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Account "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Fills Belongs from Members in two parts and takes no parameters. The first part
            /// copies each membership as account-belongs-to-group with flag 1. The second adds, for
            /// each distinct member, a row with flag 0 in which the account is its own group, so an
            /// entry naming the account directly joins like one naming a group. Distinct covers all
            /// selected columns, so a member stored with two StartDateTime values gets two self
            /// rows. A group that is never a member gets no self row. Nothing is deleted or checked
            /// first.
            /// </summary>
            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                    "INSERT INTO Belongs ( AccountDomain, AccountExp, AccountSID "
                   +" , BelongDomain, BelongExp, BelongSID , BelongFlg "
                   +" , StartDateTime, GetDateTime ) "
                   +"SELECT MemberDomain AccountDomain, MemberExp AccountExp, MemberSID AccountSID "
                   +" , GroupDomain BelongDomain, GroupExp BelongExp, GroupSID BelongSID , 1 "
                   +" , StartDateTime, " + scriptCmd_SystemDate + " FROM " + MembersStore.StoreName + " "
                   +" Union All "
                   +"SELECT Distinct MemberDomain AccountDomain, MemberExp AccountExp, MemberSID AccountSID "
                   +" , MemberDomain BelongDomain, MemberExp BelongExp, MemberSID BelongSID , 0 "
                   +" , StartDateTime, " + scriptCmd_SystemDate + " FROM " + MembersStore.StoreName + ""
                   ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Extends Belongs by one level of nesting. Where an account belongs to X (b1) and X,
            /// as an account, belongs to Y (b2), it adds account-belongs-to-Y with flag 1 unless
            /// that pair is already stored. Example: with A in G1 and G1 in G2, the pairs (A,G1)
            /// and (G1,G2) give the new row (A,G2); pairings through self rows only reproduce
            /// stored pairs and are skipped. Deeper chains need further runs, and repeating the
            /// statement until it inserts no row yields the full closure. There are no parameters.
            /// </summary>
            public static string InsertRccScript( out string script, out int paramCount )
            {
                script =
                   "INSERT INTO Belongs ( AccountDomain, AccountExp, AccountSID "
                  +" , BelongDomain, BelongExp, BelongSID , BelongFlg "
                  +" , StartDateTime, GetDateTime ) "
                  +"SELECT Distinct b1.AccountDomain, b1.AccountExp, b1.AccountSID "
                  +" , b2.BelongDomain, b2.BelongExp, b2.BelongSID , 1 "
                  +" , b1.StartDateTime, " + scriptCmd_SystemDate + " "
                  +"FROM " + StoreName + " b1 "
                  +"JOIN " + StoreName + " b2 "
                  +"ON ( b1.BelongDomain = b2.AccountDomain ) "
                  +"AND ( b1.BelongExp = b2.AccountExp ) "
                  +"AND ( b1.BelongSID = b2.AccountSID ) "
                  +"WHERE Not Exists ( "
                  +" SELECT *"
                  +" FROM " + StoreName + " bx"
                  +" WHERE ( bx.AccountDomain = b1.AccountDomain ) "
                  +"  AND ( bx.AccountExp = b1.AccountExp ) "
                  +"  AND ( bx.AccountSID = b1.AccountSID ) "
                  +"  AND ( bx.BelongDomain= b2.BelongDomain ) "
                  +"  AND ( bx.BelongExp = b2.BelongExp ) "
                  +"  AND ( bx.BelongSID = b2.BelongSID ) "
                  +");";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// Shares table: one row per share, keyed by server and share name, with its caption.
        /// FolderTreeTop lists shares from it as \\server\share paths.
        /// </summary>
        public class SharesStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.Shares;
            public static  string  StoreName         = "Shares";
            public static  int     ColumnsCount      = 6;
            public static  int     KeyColumnCount    = 2;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , Caption Text "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX PIDX_" + StoreName + " "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Adds a share unless one with the same server and name exists. The four parameters
            /// are ShareServer, ShareName, Caption and StartDateTime, in that order.
            /// </summary>
            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , Caption , StartDateTime "
                    + " , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _Caption , $ _StartDateTime "
                    + " , "
                    + scriptCmd_SystemDate + " _GetDateTime "
                    + "WHERE Not Exists ( "
                    + " SELECT * FROM " + StoreName + " x "
                    + " WHERE (x.ShareServer = _ShareServer) "
                    + " AND (x.ShareName = _ShareName) "
                    + ");"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// ShareAcl table: one row per access entry of a share, naming the account by expression
        /// and SID, with the entry's type, mask and flags stored as integers. There is no account
        /// domain column, so the queries below take ShareServer as the domain or compare AccountExp
        /// with the domain when they join to accounts.
        /// </summary>
        public class ShareAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.ShareAcl;
            public static  string  StoreName         = "ShareAcl";
            public static  int     ColumnsCount      = 10;
            /// <summary>
            /// KeyColumnCount 0, and the insert has no existence test, so inserting the same entry
            /// twice stores two rows.
            /// </summary>
            public static  int     KeyColumnCount    = 0;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , AccountExp Text "
                    + " , AccountSID Text , AceType Integer , AccessMask Integer "
                    + " , AceFlags Integer , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Share "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_AccountServer "
                    + "On " + StoreName + " "
                    + "( ShareServer, AccountExp, AccountSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_AccountExp "
                    + "On " + StoreName + " "
                    + "( AccountExp, AccountExp, AccountSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_MergeAcl "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , AccountExp , AccountSID "
                    + " , AceType , AccessMask , AceFlags , StartDateTime "
                    + " , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _AccountExp , $ _AccountSID "
                    + " , $ _AceType , $ _AccessMask , $ _AceFlags , $ _StartDateTime "
                    + " , "
                    + scriptCmd_SystemDate + " _GetDateTime";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// Folders table: one row per folder path within a share, with its parent path, its name
        /// and its owner given as expression and SID. FolderTreeExpand walks it by matching
        /// ParentPath.
        /// </summary>
        public class FoldersStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.Folders;
            public static  string  StoreName         = "Folders";
            public static  int     ColumnsCount      = 10;
            public static  int     KeyColumnCount    = 3;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// PIDX orders its key as ShareServer, FolderPath, ShareName, the same three columns
            /// that the Not Exists test in InsertScript compares. IDX_Folders_Parent indexes
            /// ParentPath together with server and share.
            /// </summary>
            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , FolderPath Text "
                    + " , ParentPath Text , FolderName Text , OwnerExp Text "
                    + " , OwnerSID Text "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX PIDX_" + StoreName + " "
                    + "On " + StoreName + " "
                    + "( ShareServer, FolderPath, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Parent "
                    + "On " + StoreName + " "
                    + "( ShareServer, ParentPath, ShareName )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , FolderPath , ParentPath "
                    + " , FolderName , OwnerExp , OwnerSID "
                    + " , StartDateTime , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _FolderPath , $ _ParentPath "
                    + " , $ _FolderName , $ _OwnerExp , $ _OwnerSID "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " GetDateTime "
                    + "WHERE Not Exists ( "
                    + " SELECT * FROM " + StoreName + " x "
                    + " WHERE (x.ShareServer = _ShareServer) "
                    + " AND (x.FolderPath = _FolderPath) "
                    + " AND (x.ShareName = _ShareName) "
                    + ");"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// FolderAcl table: access entries per folder path, shaped like ShareAcl plus FolderPath.
        /// As in ShareAcl, the account has no domain column, and the insert does not remove
        /// duplicates.
        /// </summary>
        public class FolderAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.FolderAcl;
            public static  string  StoreName         = "FolderAcl";
            public static  int     ColumnsCount      = 11;
            public static  int     KeyColumnCount    = 0;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , FolderPath Text "
                    + " , AccountExp Text , AccountSID Text , AceType Integer "
                    + " , AccessMask Integer , AceFlags Integer "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Share "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Folder "
                    + "On " + StoreName + " "
                    + "( ShareServer, FolderPath, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_AccountServer "
                    + "On " + StoreName + " "
                    + "( ShareServer, AccountExp, AccountSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_AccountExp "
                    + "On " + StoreName + " "
                    + "( AccountExp, AccountExp, AccountSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_MergeAcl "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , FolderPath , AccountExp "
                    + " , AccountSID , AceType , AccessMask , AceFlags "
                    + " , StartDateTime , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _FolderPath , $ _AccountExp "
                    + " , $ _AccountSID , $ _AceType , $ _AccessMask , $ _AceFlags "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " _GetDateTime";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// MergeAcl table: same columns as FolderAcl. Its SelectBaseScript pairs share entries with
        /// folder entries, and the merge queries read this table when expansion is off.
        /// </summary>
        public class MergeAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.MergeAcl;
            public static  string  StoreName         = "MergeAcl";
            public static  int     ColumnsCount      = 11;
            public static  int     KeyColumnCount    = 0;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , FolderPath Text "
                    + " , AccountExp Text , AccountSID Text , AceType Integer "
                    + " , AccessMask Integer , AceFlags Integer "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Share "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Folder "
                    + "On " + StoreName + " "
                    + "( ShareServer, FolderPath, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_AccountServer "
                    + "On " + StoreName + " "
                    + "( ShareServer, AccountExp, AccountSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_AccountExp "
                    + "On " + StoreName + " "
                    + "( AccountExp, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , FolderPath , AccountExp "
                    + " , AccountSID , AceType , AccessMask , AceFlags "
                    + " , StartDateTime , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _FolderPath , $ _AccountExp "
                    + " , $ _AccountSID , $ _AceType , $ _AccessMask , $ _AceFlags "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " _GetDateTime";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Pairs every share entry with every folder entry of the same account on the same
            /// share. The join matches server, share, AccountExp and AccountSID, so two share
            /// entries and three folder entries for one account on one share give six rows. The
            /// folder path comes from the folder entry. Each row carries two type, mask and flags
            /// triples, renamed Share* and Folder*, while MergeAcl stores one, so these rows must
            /// be combined before InsertScript can take them. Accounts missing from either side
            /// drop out. There are no parameters.
            /// </summary>
            public static string SelectBaseScript( out string script, out int paramCount )
            {
                script =
                      "SELECT " 
                    + "sa.[ShareServer] ShareServer, sa.[ShareName] ShareName, "
                    + "fa.[FolderPath] FolderPath , "
                    + "sa.[AccountExp] AccountExp, sa.[AccountSID] AccountSID , "
                    + "sa.[AceType] ShareType, sa.[AccessMask] ShareMask, "
                    + "sa.[AceFlags] ShareFlags , fa.[AceType] FolderType, "
                    + "fa.[AccessMask] FolderMask, fa.[AceFlags] FolderFlags "
                    + "FROM " + ADFolderStore.ShareAclStore.StoreName + " sa "
                    + " INNER JOIN " + ADFolderStore.FolderAclStore.StoreName + " fa "
                    + "  ON ( sa.[ShareServer] = fa.[ShareServer] ) "
                    + "   AND ( sa.[ShareName] = fa.[ShareName] ) "
                    + "   AND ( sa.[AccountExp] = fa.[AccountExp] ) "
                    + "   AND ( sa.[AccountSID] = fa.[AccountSID] )"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
       };

        /// <summary>
        /// MergeBelongAcl table: for a folder, an account together with the share group and the
        /// folder group through which it is reached, plus one entry triple. Unlike the ACL tables,
        /// it stores a domain for the account and for each group, and the queries join it to
        /// Accounts on exact domain equality.
        /// </summary>
        public class MergeBelongAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.MergeBelongAcl;
            public static  string  StoreName         = "MergeBelongAcl";
            /// <summary>
            /// Eighteen columns: Seq, three path columns, the account, share-group and folder-group
            /// triples, the entry triple and the two dates. InsertScript binds sixteen of them.
            /// </summary>
            public static  int     ColumnsCount      = 18;
            public static  int     KeyColumnCount    = 0;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// The PIDX index spans the fifteen columns that InsertScript's Not Exists test
            /// compares, which is every column except Seq and the two dates. The other indexes
            /// cover the share, the folder, the account triple or one group triple.
            /// </summary>
            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , FolderPath Text "
                    + " , AccountDomain Text , AccountExp Text , AccountSID Text "
                    + " , SGroupDomain Text , SGroupExp Text , SGroupSID Text "
                    + " , FGroupDomain Text , FGroupExp Text , FGroupSID Text "
                    + " , AceType Integer , AccessMask Integer , AceFlags Integer "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Share "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Folder "
                    + "On " + StoreName + " "
                    + "( ShareServer, FolderPath, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Account "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_SGroup "
                    + "On " + StoreName + " "
                    + "( SGroupDomain, SGroupExp, SGroupSID ); "
                    + "CREATE INDEX IDX_" + StoreName + "_FGroup "
                    + "On " + StoreName + " "
                    + "( FGroupDomain, FGroupExp, FGroupSID ); "
                    + "CREATE INDEX PIDX_" + StoreName + " "
                    + "On " + StoreName + " "
                    + " ( ShareServer, ShareName, FolderPath, AccountDomain, "
                    + "   AccountExp, AccountSID, SGroupDomain, SGroupExp, "
                    + "   SGroupSID, FGroupDomain, FGroupExp, FGroupSID, "
                    + "   AceType, AccessMask, AceFlags )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , FolderPath , AccountDomain "
                    + " , AccountExp , AccountSID , SGroupDomain , SGroupExp "
                    + " , SGroupSID , FGroupDomain , FGroupExp , FGroupSID "
                    + " , AceType , AccessMask , AceFlags , StartDateTime "
                    + " , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _FolderPath , $ _AccountDomain "
                    + " , $ _AccountExp , $ _AccountSID , $ _SGroupDomain , $ _SGroupExp "
                    + " , $ _SGroupSID , $ _FGroupDomain , $ _FGroupExp , $ _FGroupSID "
                    + " , $ _AceType , $ _AccessMask , $ _AceFlags , $ _StartDateTime "
                    + " , "
                    + scriptCmd_SystemDate + " _GetDateTime "
                    + "WHERE Not Exists ( "
                    + " SELECT * FROM " + StoreName + " x "
                    + " WHERE (x.ShareServer = _ShareServer) "
                    + " AND (x.ShareName = _ShareName) "
                    + " AND (x.FolderPath = _FolderPath) "
                    + "  AND (x.AccountDomain = _AccountDomain) "
                    + "  AND (x.AccountExp = _AccountExp) "
                    + "  AND (x.AccountSID = _AccountSID) "
                    + "  AND (x.SGroupDomain = _SGroupDomain) "
                    + "  AND (x.SGroupExp = _SGroupExp) "
                    + "  AND (x.SGroupSID = _SGroupSID) "
                    + "  AND (x.FGroupDomain = _FGroupDomain) "
                    + "  AND (x.FGroupExp = _FGroupExp) "
                    + "  AND (x.FGroupSID = _FGroupSID) "
                    + "  AND (x.AceType = _AceType) "
                    + "  AND (x.AccessMask = _AccessMask) "
                    + "  AND (x.AceFlags = _AceFlags) "
                    + ");"
                ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Joins folder entries and share entries on the same share that reach one account
            /// through groups. fbl links a folder entry to the accounts of the group it names, sbl
            /// lists the groups of each such account, and sa keeps share entries naming one of
            /// those groups on the folder entry's server and share. Self rows in Belongs let an
            /// entry that names the account itself act as its own group. As with MergeAcl, two
            /// entry triples come back while the table stores one. There are no parameters.
            /// </summary>
            public static string SelectBaseScript( out string script, out int paramCount )
            {
                script =
                      "SELECT " 
                    + "sa.[ShareServer] ShareServer, sa.[ShareName] ShareName, "
                    + "fa.[FolderPath] FolderPath , "
                    + "sbl.[AccountDomain] AccountDomain, sbl.[AccountExp] AccountExp, sbl.[AccountSID] AccountSID , "
                    + "sbl.[BelongDomain] SGroupDomain, sbl.[BelongExp] SGroupExp, sbl.[BelongSID] SGroupSID , "
                    + "fbl.[BelongDomain] FGroupDomain, fbl.[BelongExp] FGroupExp, fbl.[BelongSID] FGroupSID , "
                    + "sa.[AceType] ShareType, sa.[AccessMask] ShareMask, "
                    + "sa.[AceFlags] ShareFlags , fa.[AceType] FolderType, "
                    + "fa.[AccessMask] FolderMask, fa.[AceFlags] FolderFlags "
                    + "FROM " + ADFolderStore.FolderAclStore.StoreName + " fa "
                    + " INNER JOIN " + ADFolderStore.BelongsStore.StoreName + " fbl "
                    + "  ON ( ( fa.[ShareServer] = fbl.[BelongDomain] ) OR ( fa.[AccountExp] = fbl.[BelongDomain] ) ) "
                    + "   AND ( fa.[AccountExp] = fbl.[BelongExp] ) "
                    + "   AND ( fa.[AccountSID] = fbl.[BelongSID] ) "
                    + " INNER JOIN Belongs sbl "
                    + "  ON ( fbl.AccountDomain = sbl.AccountDomain ) "
                    + "   AND ( fbl.AccountExp = sbl.AccountExp ) "
                    + "   AND ( fbl.AccountSID = sbl.AccountSID ) "
                    + " INNER JOIN ShareAcl sa "
                    + "  ON ( ( sa.[ShareServer] = sbl.[BelongDomain] ) OR ( sa.[AccountExp] = sbl.[BelongDomain] ) ) "
                    + "   AND ( sa.[AccountExp] = sbl.[BelongExp] ) "
                    + "   AND ( sa.[AccountSID] = sbl.[BelongSID] ) "
                    + "AND ( fa.[ShareServer] = sa.[ShareServer] ) "
                    + "AND ( fa.[ShareName] = sa.[ShareName] )"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// ShareComplexAcl table: one row per share and account, holding a single integer
        /// ComplexAcls supplied through InsertScript. SelectBaseScript lists the share entries that
        /// reach one account.
        /// </summary>
        public class ShareComplexAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.ShareComplexAcl;
            public static  string  StoreName         = "ShareComplexAcl";
            public static  int     ColumnsCount      = 9;
            /// <summary>
            /// Nine columns. KeyColumnCount 5 matches ShareServer, ShareName and the account
            /// triple, the five columns that MergeComplexAclStore's join compares; InsertScript
            /// does not test them.
            /// </summary>
            public static  int     KeyColumnCount    = 5;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text "
                    + " , AccountDomain Text , AccountExp Text , AccountSID Text "
                    + " , ComplexAcls Integer "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Path "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Account "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            /// <summary>
            /// Appends one row without a duplicate check. The seven parameters are server, share,
            /// the account triple, ComplexAcls and StartDateTime.
            /// </summary>
            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName "
                    + " , AccountDomain , AccountExp , AccountSID "
                    + " , ComplexAcls "
                    + " , StartDateTime , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName "
                    + " , $ _AccountDomain , $ _AccountExp , $ _AccountSID "
                    + " , $ _ComplexAcls "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " GetDateTime";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string SelectBaseScript( out string script, out int paramCount )
            {
                script =
                      "SELECT "
                    + " sa.[ShareServer], sa.[ShareName] "
                    + " , bl.[AccountDomain], bl.[AccountExp], bl.[AccountSID] "
                    + " , sa.[AceType], sa.[AccessMask], sa.[AceFlags] "
                    + "FROM " + ADFolderStore.ShareAclStore.StoreName + " sa "
                    + " INNER JOIN " + ADFolderStore.BelongsStore.StoreName + " bl "
                    + "  ON ( (sa.[ShareServer] = bl.[BelongDomain]) OR (sa.[AccountExp] = bl.[BelongDomain]) ) "
                    + "   AND ( sa.[AccountExp] = bl.[BelongExp] ) "
                    + "   AND ( sa.[AccountSID] = bl.[BelongSID] ) "
                    + "WHERE ( (bl.[AccountDomain] = $) AND (bl.[AccountExp] = $) AND (bl.[AccountSID] = $) ) "
                    + "ORDER BY sa.[ShareServer], sa.[ShareName]"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// FolderComplexAcl table: ShareComplexAcl with FolderPath added, holding one integer
        /// ComplexAcls per folder and account. KeyColumnCount 6 is server, share, path and the
        /// account triple.
        /// </summary>
        public class FolderComplexAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.FolderComplexAcl;
            public static  string  StoreName         = "FolderComplexAcl";
            public static  int     ColumnsCount      = 10;
            public static  int     KeyColumnCount    = 6;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , FolderPath Text "
                    + " , AccountDomain Text , AccountExp Text , AccountSID Text "
                    + " , ComplexAcls Integer "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Share "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName, FolderPath ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Path "
                    + "On " + StoreName + " "
                    + "( ShareServer, FolderPath, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Account "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , FolderPath "
                    + " , AccountDomain , AccountExp , AccountSID "
                    + " , ComplexAcls "
                    + " , StartDateTime , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _FolderPath "
                    + " , $ _AccountDomain , $ _AccountExp , $ _AccountSID "
                    + " , $ _ComplexAcls "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " GetDateTime";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string SelectBaseScript( out string script, out int paramCount )
            {
                script =
                      "SELECT " 
                    + " fa.[ShareServer] ShareServer, fa.[ShareName] ShareName, fa.[FolderPath] FolderPath "
                    + "  , bl.[AccountDomain] AccountDomain, bl.[AccountExp] AccountExp, bl.[AccountSID] AccountSID "
                    + "  , fa.[AceType] AceType, fa.[AccessMask] AccessMask, fa.[AceFlags] AceFlags "
                    + "FROM " + ADFolderStore.FolderAclStore.StoreName + " fa "
                    + " INNER JOIN " + ADFolderStore.BelongsStore.StoreName + " bl "
                    + "  ON ( (fa.[ShareServer] = bl.[BelongDomain]) OR (fa.[AccountExp] = bl.[BelongDomain]) ) "
                    + "   AND ( fa.[AccountExp] = bl.[BelongExp] ) "
                    + "   AND ( fa.[AccountSID] = bl.[BelongSID] ) "
                    + "WHERE ( (bl.[AccountDomain] = $) AND (bl.[AccountExp] = $) AND (bl.[AccountSID] = $) ) "
                    + "ORDER BY fa.[ShareServer], fa.[ShareName], fa.[FolderPath]"
                       ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// MergeComplexAcl table: the same shape as FolderComplexAcl. Its SelectBaseScript lines up
        /// the share and folder ComplexAcls values of one account.
        /// </summary>
        public class MergeComplexAclStore : TableTypeStore
        {
            public static  StoreID StoreID           = StoreID.MergeComplexAcl;
            public static  string  StoreName         = "MergeComplexAcl";
            public static  int     ColumnsCount      = 10;
            public static  int     KeyColumnCount    = 6;

            public static string DropScript( out string script, out int paramCount )
            {
                script =
                      "DROP TABLE " + StoreName + ";"
                      ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string CreateScript( out string script, out int paramCount )
            {
                script =
                      "CREATE TABLE " + StoreName + " "
                    + " (   Seq Integer Primary Key "
                    + " , ShareServer Text , ShareName Text , FolderPath Text "
                    + " , AccountDomain Text , AccountExp Text , AccountSID Text "
                    + " , ComplexAcls Integer "
                    + " , StartDateTime Text , GetDateTime Text "
                    + " ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Share "
                    + "On " + StoreName + " "
                    + "( ShareServer, ShareName, FolderPath ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Path "
                    + "On " + StoreName + " "
                    + "( ShareServer, FolderPath, ShareName ); "
                    + "CREATE INDEX IDX_" + StoreName + "_Account "
                    + "On " + StoreName + " "
                    + "( AccountDomain, AccountExp, AccountSID )"
                    + ";"
                    ;
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string InsertScript( out string script, out int paramCount )
            {
                script =
                      "INSERT INTO " + StoreName + " "
                    + " (   ShareServer , ShareName , FolderPath "
                    + " , AccountDomain , AccountExp , AccountSID "
                    + " , ComplexAcls "
                    + " , StartDateTime , GetDateTime ) "
                    + "SELECT  "
                    + " $ _ShareServer , $ _ShareName , $ _FolderPath "
                    + " , $ _AccountDomain , $ _AccountExp , $ _AccountSID "
                    + " , $ _ComplexAcls "
                    + " , $ _StartDateTime , "
                    + scriptCmd_SystemDate + " GetDateTime";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }

            public static string SelectBaseScript( out string script, out int paramCount )
            {
                script =
                      "SELECT "
                    + " sc.[ShareServer] ShareServer, sc.[ShareName] ShareName, fc.[FolderPath] FolderPath "
                    + " , sc.[AccountDomain] AccountDomain, sc.[AccountExp] AccountExp, sc.[AccountSID] AccountSID "
                    + " , sc.[ComplexAcls] ShareComplex , fc.[ComplexAcls] FolderComplex "
                    + "FROM " + ADFolderStore.ShareComplexAclStore.StoreName + " sc "
                    + " INNER JOIN " + ADFolderStore.FolderComplexAclStore.StoreName + " fc "
                    + "  ON ( sc.[ShareServer] = fc.[ShareServer] ) "
                    + "   AND ( sc.[ShareName] = fc.[ShareName] ) "
                    + "   AND ( sc.[AccountDomain] = fc.[AccountDomain] ) "
                    + "   AND ( sc.[AccountExp] = fc.[AccountExp] ) "
                    + "   AND ( sc.[AccountSID] = fc.[AccountSID] ) "
                    + "WHERE ( (sc.[AccountDomain] = $) AND (sc.[AccountExp] = $) AND (sc.[AccountSID] = $) ) "
                    + "ORDER BY sc.[ShareServer], sc.[ShareName], fc.[FolderPath]";
                script = cnvScriptParams( script, out paramCount );
                return script;
            }
        };

        /// <summary>
        /// Query builders for the tree and list views. Unlike the table scripts, their text does
        /// not pass through cnvScriptParams, so '$' markers stay as written and no count is
        /// returned; each method's marker count is given with it. Most results join Accounts with
        /// LEFT JOIN, so entries naming unknown accounts still appear with NULL name columns, and
        /// they sort first because SQLite orders NULL lowest.
        /// </summary>
        public class StoreTreeView
        {
            /// <summary>
            /// Top level of the folder tree: one row per share, with a path built as '\\' || server
            /// || '\' || share, so server S1 and share Data give \\S1\Data. The C# text '\\\\'
            /// becomes a SQL literal of two backslashes, and SQLite does not treat backslash as an
            /// escape. Rows sort by server and then by share name ignoring case. There are no
            /// markers.
            /// </summary>
            public static string FolderTreeTop()
            {
                return "SELECT '\\\\'" + scriptCmd_Strcat + "sh.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sh.[ShareName] SharePath, sh.[Caption] xCaption"
                     + " FROM " + SharesStore.StoreName + " sh"
                     + " ORDER BY sh.[ShareServer], " + scriptCmd_UCase + "( sh.[ShareName] );"
                     ;
            }

            /// <summary>
            /// Children of one folder: the folders whose ParentPath equals the single marker,
            /// sorted by path ignoring case. A path with no children returns no rows.
            /// </summary>
            public static string FolderTreeExpand()
            {
                return "SELECT fl.[FolderPath] FolderPath, fl.[FolderName] xFolderName"
                     + " FROM " + FoldersStore.StoreName + " fl"
                     + " WHERE ( fl.[ParentPath] = $ ) ORDER BY " + scriptCmd_UCase + "( fl.[FolderPath] );"
                     ;
            }

            /// <summary>
            /// Top of the account tree: one row per domain, carrying the smallest DomainType among
            /// its accounts in text order. Rows are ordered by that value and then by domain name,
            /// so domains with the same type come out alphabetically. There are no markers.
            /// </summary>
            public static string AccountTreeTop()
            {
                return "SELECT ac.[AccountDomain] AccountDomain, Min( ac.[DomainType] ) xDomainType"
                     + " FROM " + AccountsStore.StoreName + " ac"
                     + " GROUP BY ac.[AccountDomain] ORDER BY Min( ac.[DomainType] ), ac.[AccountDomain];"
                     ;
            }

            /// <summary>
            /// Children of an account-tree node. A path that contains a backslash selects the group
            /// branch; otherwise the domain branch is used. The path is only tested, never placed
            /// in the SQL, and a null sPath throws at IndexOf. Both branches keep only the classes
            /// User, Group and LocalGroup, and they sort by DomainType, then class descending,
            /// which puts User before LocalGroup before Group, then by name upper-cased.
            /// </summary>
            public static string AccountTreeExpand( string sPath )
            {
                // IndexOf returns -1 when there is no backslash, so 0 <= result means one is
                // present at any position.
                if (0 <= sPath.IndexOf( "\\" )) {
                    // Group branch: the direct members of the group bound by three markers
                    // (domain, expression, SID), joined to Accounts for their names. A member
                    // matches an account row when its MemberDomain or its MemberExp equals the
                    // account's domain; the INNER JOIN drops members that have no account row.
                    return "SELECT mb.[MemberDomain] xAccountDomain, mb.[MemberExp] xAccountExp, mb.[MemberSID] xAccountSID, ac.[AccountName] xAccountName "
                         + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                         + " FROM " + MembersStore.StoreName + " mb"
                         +  " INNER JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( (mb.[MemberDomain] = ac.[AccountDomain]) OR (mb.[MemberExp] = ac.[AccountDomain]) ) "
                         +  "   AND ( mb.[MemberExp] = ac.[AccountExp] ) "
                         +  "   AND ( mb.[MemberSID] = ac.[AccountSID] )"
                         + " WHERE ( (mb.[GroupDomain] = $) AND (mb.[GroupExp] = $) AND (mb.[GroupSID] = $) ) "
                         + " AND ( ac.[AccountClass] In ( 'User', 'Group', 'LocalGroup' ) ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                         ;
                } else {
                    // Domain branch: the accounts of the domain given by the single marker, with
                    // no join, so the result lists exactly the Accounts rows of that domain in the
                    // allowed classes.
                    return "SELECT ac.[AccountDomain] xAccountDomain, ac.[AccountExp] xAccountExp, ac.[AccountSID] xAccountSID, ac.[AccountName] xAccountName "
                         + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                         + " FROM " + AccountsStore.StoreName + " ac WHERE ( ac.[AccountDomain] = $ ) "
                         + " AND ( ac.[AccountClass] In ( 'User', 'Group', 'LocalGroup' ) ) ORDER BY ac.[DomainType], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                         ;
                }
            }

            /// <summary>
            /// Access entries of one folder, in three forms chosen by the flags, each taking one
            /// marker, the folder path. With _bExpand false, it returns the folder's own entries
            /// with their account details. With _bExpand and _bCompax both true, it returns the
            /// stored FolderComplexAcl values per account. With _bExpand true and _bCompax false,
            /// each entry is expanded through Belongs to the accounts it reaches, with the granting
            /// group alongside. ShareAccountAclTop and MergeAccountAclTop follow the same scheme.
            /// </summary>
            public static string FolderAccountAclTop( bool _bExpand, bool _bCompax )
            {
                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form over FolderComplexAcl. The AccountDomain output comes from
                        // the row's ShareServer column, not its AccountDomain column, and the join
                        // to Accounts uses the ShareServer-or-AccountExp match.
                        return "SELECT fc.[ShareServer] AccountDomain, fc.[AccountExp] AccountExp, fc.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , fc.[ComplexAcls] ComplexAcls "
                             + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                             + " FROM  "+ FolderComplexAclStore.StoreName + " fc"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (fc.[ShareServer] = ac.[AccountDomain]) OR (fc.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( fc.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( fc.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( fc.[FolderPath] = $ ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                             ;
                    } else {
                        // One row per entry and reached account. bl supplies the account, ac its
                        // details, and gc the details of the group the entry names, exposed as
                        // xGroupDomain, xGroupExp and xGroupName. The inner join drops entries
                        // whose group has no Belongs row, while a missing Accounts row only leaves
                        // names NULL. Rows sort by reached account, then by granting group, then
                        // by the entry values.
                        return "SELECT bl.[AccountDomain] AccountDomain, bl.[AccountExp] AccountExp, bl.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , fa.[AceType] AceType, fa.[AccessMask] AccessMask, fa.[AceFlags] AceFlags "
                             + " , fa.[ShareServer] xGroupDomain, fa.[AccountExp] xGroupExp, gc.[AccountName] xGroupName "
                             + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                             + " FROM " + FolderAclStore.StoreName + " fa"
                             +  " INNER JOIN " + BelongsStore.StoreName + " bl"
                             +  " ON ( (fa.[ShareServer] = bl.[BelongDomain]) OR (fa.[AccountExp] = bl.[BelongDomain]) ) "
                             +  "   AND ( fa.[AccountExp] = bl.[BelongExp] ) "
                             +  "   AND ( fa.[AccountSID] = bl.[BelongSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (bl.[AccountDomain] = ac.[AccountDomain]) OR (bl.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( bl.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( bl.[AccountSID] = ac.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " gc"
                             +  " ON ( (fa.[ShareServer] = gc.[AccountDomain]) OR (fa.[AccountExp] = gc.[AccountDomain]) ) "
                             +  "   AND ( fa.[AccountExp] = gc.[AccountExp] ) "
                             +  "   AND ( fa.[AccountSID] = gc.[AccountSID] )"
                             + " WHERE ( fa.[FolderPath] = $ ) ORDER BY ac.[DomainType], bl.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                             +  " , gc.[DomainType], bl.[BelongDomain], gc.[AccountClass] Desc, " + scriptCmd_UCase + "( gc.[AccountName] ) "
                             +  " , fa.[AceType], fa.[AccessMask], fa.[AceFlags]"
                             ;
                    }
                } else {
                    // Direct entries of the folder, with account details when an Accounts row
                    // matches. If an account in domain ShareServer and one whose domain equals the
                    // entry's AccountExp both match, the entry appears once for each matching row.
                    return "SELECT fa.[ShareServer] AccountDomain, fa.[AccountExp] AccountExp, fa.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                         + " , fa.[AceType] AceType, fa.[AccessMask] AccessMask, fa.[AceFlags] AceFlags "
                         + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                         + " FROM " + FolderAclStore.StoreName + " fa"
                         +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( (fa.[ShareServer] = ac.[AccountDomain]) OR (fa.[AccountExp] = ac.[AccountDomain]) ) "
                         +  "   AND ( fa.[AccountExp] = ac.[AccountExp] ) "
                         +  "   AND ( fa.[AccountSID] = ac.[AccountSID] )"
                         + " WHERE ( fa.[FolderPath] = $ ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                         +  " , fa.[AceType], fa.[AccessMask], fa.[AceFlags]"
                         ;
                }
            }

            public static string FolderAccountAclExpand()
            {
                return "SELECT mb.[MemberDomain] xAccountDomain, mb.[MemberExp] xAccountExp, mb.[MemberSID] xAccountSID, ac.[AccountName] xAccountName "
                     + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                     + " FROM " + MembersStore.StoreName + " mb"
                     + " INNER JOIN " + AccountsStore.StoreName + " ac"
                     + " ON ( (mb.[MemberDomain] = ac.[AccountDomain]) OR (mb.[MemberExp] = ac.[AccountDomain]) ) "
                     +  "   AND ( mb.[MemberExp] = ac.[AccountExp] ) "
                     +  "   AND ( mb.[MemberSID] = ac.[AccountSID] )"
                     + " WHERE ( (mb.[GroupDomain] = $) AND (mb.[GroupExp] = $) AND (mb.[GroupSID] = $) ) "
                     + " ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                     ;
            }

            /// <summary>
            /// Share counterpart of FolderAccountAclTop: the same three forms over ShareComplexAcl
            /// and ShareAcl, filtered by two markers bound in order, server and then share name.
            /// </summary>
            public static string ShareAccountAclTop( bool _bExpand, bool _bCompax )
            {
                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: the stored ShareComplexAcl values for the share, again
                        // taking AccountDomain from ShareServer.
                        return "SELECT sc.[ShareServer] AccountDomain, sc.[AccountExp] AccountExp, sc.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , sc.[ComplexAcls] ComplexAcls "
                             + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                             + " FROM " + ShareComplexAclStore.StoreName + " sc"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (sc.[ShareServer] = ac.[AccountDomain]) OR (sc.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( sc.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( sc.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( (sc.[ShareServer] = $) AND (sc.[ShareName] = $) ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                             ;
                    } else {
                        // Expanded form: share entries carried through Belongs to each reached
                        // account, with the granting group's name joined as gc. Row shape, dropped
                        // rows and sort order match the folder version.
                        return "SELECT bl.[AccountDomain] AccountDomain, bl.[AccountExp] AccountExp, bl.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , sa.[AceType] AceType, sa.[AccessMask] AccessMask, sa.[AceFlags] AceFlags "
                             + " , sa.[ShareServer] xGroupDomain, sa.[AccountExp] xGroupExp, gc.[AccountName] xGroupName "
                             + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                             + " FROM " + ShareAclStore.StoreName + " sa"
                             +  " INNER JOIN " + BelongsStore.StoreName + " bl"
                             +  " ON ( (sa.[ShareServer] = bl.[BelongDomain]) OR (sa.[AccountExp] = bl.[BelongDomain]) ) "
                             +  "   AND ( sa.[AccountExp] = bl.[BelongExp] ) "
                             +  "   AND ( sa.[AccountSID] = bl.[BelongSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (bl.[AccountDomain] = ac.[AccountDomain]) OR (bl.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( bl.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( bl.[AccountSID] = ac.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " gc"
                             +  " ON ( (sa.[ShareServer] = gc.[AccountDomain]) OR (sa.[AccountExp] = gc.[AccountDomain]) ) "
                             +  "   AND ( sa.[AccountExp] = gc.[AccountExp] ) "
                             +  "   AND ( sa.[AccountSID] = gc.[AccountSID] )"
                             + " WHERE ( (sa.[ShareServer] = $) AND (sa.[ShareName] = $) ) ORDER BY ac.[DomainType], bl.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                             +  " , gc.[DomainType], bl.[BelongDomain], gc.[AccountClass] Desc, " + scriptCmd_UCase + "( gc.[AccountName] ) "
                             +  " , sa.[AceType], sa.[AccessMask], sa.[AceFlags]"
                             ;
                    }
                } else {
                    // Direct share entries with account details, one row for each matching account
                    // row, as in the folder form.
                    return "SELECT sa.[ShareServer] AccountDomain, sa.[AccountExp] AccountExp, sa.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                         + " , sa.[AceType] AceType, sa.[AccessMask] AccessMask, sa.[AceFlags] AceFlags "
                         + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                         + " FROM " + ShareAclStore.StoreName + " sa"
                         +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( (sa.[ShareServer] = ac.[AccountDomain]) OR (sa.[AccountExp] = ac.[AccountDomain]) ) "
                         +  "   AND ( sa.[AccountExp] = ac.[AccountExp] ) "
                         +  "   AND ( sa.[AccountSID] = ac.[AccountSID] )"
                         + " WHERE ( (sa.[ShareServer] = $) AND (sa.[ShareName] = $) ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                         +  " , sa.[AceType], sa.[AccessMask], sa.[AceFlags]"
                         ;
               }
            }

            /// <summary>
            /// Same text as FolderAccountAclExpand: the direct members of the group given by three
            /// markers.
            /// </summary>
            public static string ShareAccountAclExpand()
            {
                return "SELECT mb.[MemberDomain] xAccountDomain, mb.[MemberExp] xAccountExp, mb.[MemberSID] xAccountSID, ac.[AccountName] xAccountName "
                     + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                     + " FROM " + MembersStore.StoreName + " mb"
                     + " INNER JOIN " + AccountsStore.StoreName + " ac"
                     + " ON ( (mb.[MemberDomain] = ac.[AccountDomain]) OR (mb.[MemberExp] = ac.[AccountDomain]) ) "
                     +  "   AND ( mb.[MemberExp] = ac.[AccountExp] ) "
                     +  "   AND ( mb.[MemberSID] = ac.[AccountSID] )"
                     + " WHERE ( (mb.[GroupDomain] = $) AND (mb.[GroupExp] = $) AND (mb.[GroupSID] = $) ) "
                     + " ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                     ;
            }

            /// <summary>
            /// Merged view for one folder path, with one marker. The compact form reads
            /// MergeComplexAcl, the expanded form MergeBelongAcl, and the plain form MergeAcl. The
            /// first two join Accounts on exact domain equality because those tables have their own
            /// domain column, while MergeAcl uses the ShareServer-or-AccountExp match.
            /// </summary>
            public static string MergeAccountAclTop( bool _bExpand, bool _bCompax )
            {
                if (_bExpand) {
                    if (_bCompax) {
                        // Compact merged rows: the stored ComplexAcls for each account at the
                        // folder path, with account details.
                        return "SELECT mc.[AccountDomain] AccountDomain, mc.[AccountExp] AccountExp, mc.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , mc.[ComplexAcls] ComplexAcls "
                             + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                             + " FROM " + MergeComplexAclStore.StoreName + " mc"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( mc.[AccountDomain] = ac.[AccountDomain] ) "
                             +  "   AND ( mc.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( mc.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( mc.[FolderPath] = $ ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                             ;
                    } else {
                        // Expanded merged rows: each stored combination with three name lookups
                        // into Accounts: ac for the account, sgc for the share group and fgc for
                        // the folder group. Any of them is NULL when no account row matches. Rows
                        // sort by account, then share group, then folder group, then entry values.
                        return "SELECT mb.[AccountDomain] AccountDomain, mb.[AccountExp] AccountExp, mb.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , mb.[AceType] AceType, mb.[AccessMask] AccessMask, mb.[AceFlags] AceFlags "
                             + " , mb.[SGroupDomain] SGroupDomain, mb.[SGroupExp] SGroupExp, mb.[SGroupSID] SGroupSID, sgc.[AccountName] SGroupName "
                             + " , mb.[FGroupDomain] FGroupDomain, mb.[FGroupExp] FGroupExp, mb.[FGroupSID] FGroupSID, fgc.[AccountName] FGroupName "
                             + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                             + " FROM " + MergeBelongAclStore.StoreName + " mb"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( mb.[AccountDomain] = ac.[AccountDomain] ) "
                             +  "   AND ( mb.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( mb.[AccountSID] = ac.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " sgc"
                             +  " ON ( mb.[SGroupDomain] = sgc.[AccountDomain] ) "
                             +  "   AND ( mb.[SGroupExp] = sgc.[AccountExp] ) "
                             +  "   AND ( mb.[SGroupSID] = sgc.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " fgc"
                             +  " ON ( mb.[FGroupDomain] = fgc.[AccountDomain] ) "
                             +  "   AND ( mb.[FGroupExp] = fgc.[AccountExp] ) "
                             +  "   AND ( mb.[FGroupSID] = fgc.[AccountSID] )"
                             + " WHERE ( mb.[FolderPath] = $ ) ORDER BY ac.[DomainType], mb.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                             +  " , sgc.[DomainType], mb.[SGroupDomain], sgc.[AccountClass] Desc, " + scriptCmd_UCase + "( sgc.[AccountName] ) "
                             +  " , fgc.[DomainType], mb.[FGroupDomain], fgc.[AccountClass] Desc, " + scriptCmd_UCase + "( fgc.[AccountName] ) "
                             +  " , mb.[AceType], mb.[AccessMask], mb.[AceFlags]"
                             ;
                    }
                } else {
                    // Plain merged entries for the folder from MergeAcl, with account details.
                    return "SELECT ma.[ShareServer] AccountDomain, ma.[AccountExp] AccountExp, ma.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                         + " , ma.[AceType] AceType, ma.[AccessMask] AccessMask, ma.[AceFlags] AceFlags "
                         + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                         + " FROM " + MergeAclStore.StoreName + " ma"
                         +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( ( ma.[ShareServer] = ac.[AccountDomain] ) OR ( ma.[AccountExp] = ac.[AccountDomain] ) ) "
                         +  "   AND ( ma.[AccountExp] = ac.[AccountExp] ) "
                         +  "   AND ( ma.[AccountSID] = ac.[AccountSID] )"
                         + " WHERE ( ma.[FolderPath] = $ ) ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                         +  " , ma.[AceType], ma.[AccessMask], ma.[AceFlags]"
                         ;
                }
            }

            /// <summary>
            /// Same text as FolderAccountAclExpand.
            /// </summary>
            public static string MergeAccountAclExpand()
            {
                return "SELECT mb.[MemberDomain] xAccountDomain, mb.[MemberExp] xAccountExp, mb.[MemberSID] xAccountSID, ac.[AccountName] xAccountName "
                     + " , ac.[FullName] FullName, ac.[DomainType] DomainType, ac.[AccountClass] AccountClass, ac.[UserFlags] UserFlags, ac.[ExpireDate] ExpireDate"
                     + " FROM " + MembersStore.StoreName + " mb"
                     + " INNER JOIN " + AccountsStore.StoreName + " ac"
                     + " ON ( (mb.[MemberDomain] = ac.[AccountDomain]) OR (mb.[MemberExp] = ac.[AccountDomain]) ) "
                     +  "   AND ( mb.[MemberExp] = ac.[AccountExp] ) "
                     +  "   AND ( mb.[MemberSID] = ac.[AccountSID] )"
                     + " WHERE ( (mb.[GroupDomain] = $) AND (mb.[GroupExp] = $) AND (mb.[GroupSID] = $) ) "
                     + " ORDER BY ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                     ;
            }

            /// <summary>
            /// Inverse of FolderAccountAclTop: the folders whose entries concern one account, bound
            /// by three markers as domain, expression and SID. Rows sort by folder path
            /// upper-cased.
            /// </summary>
            public static string AccountFolderAclTop( bool _bExpand, bool _bCompax )
            {
                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form over FolderComplexAcl. The WHERE tests the LEFT JOINed ac
                        // columns, so a row whose account has no Accounts entry cannot pass, and
                        // the join acts as an inner join.
                        return "SELECT fc.[FolderPath] FolderPath "
                             + " , fc.[ComplexAcls] ComplexAcls "
                             + " FROM " + FolderComplexAclStore.StoreName + " fc"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (fc.[ShareServer] = ac.[AccountDomain]) OR (fc.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( fc.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( fc.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( (ac.[AccountDomain] = $) AND (ac.[AccountExp] = $) AND (ac.[AccountSID] = $) ) ORDER BY " + scriptCmd_UCase + "( fc.[FolderPath] )"
                             ;
                    } else {
                        // Expanded form: folder entries that reach the account through Belongs.
                        // The filter is on bl, the reached account, so entries are found even when
                        // Accounts has no row for it. Each row also names the granting group, with
                        // its name taken from gc.
                        return "SELECT fa.[FolderPath] FolderPath "
                             + " , fa.[AceType] AceType, fa.[AccessMask] AccessMask, fa.[AceFlags] AceFlags "
                             + " , bl.[BelongDomain] GroupDomain, bl.[BelongExp] GroupExp, bl.[BelongSID] GroupSID, gc.[AccountName] GroupName "
                             + " , bl.[AccountDomain] AccountDomain, bl.[AccountExp] AccountExp, bl.[AccountSID] AccountSID, ac.[AccountName] AccountName"
                             + " FROM " + FolderAclStore.StoreName + " fa"
                             +  " INNER JOIN " + BelongsStore.StoreName + " bl"
                             +  " ON ( (fa.[ShareServer] = bl.[BelongDomain]) OR (fa.[AccountExp] = bl.[BelongDomain]) ) "
                             +  "   AND ( fa.[AccountExp] = bl.[BelongExp] ) "
                             +  "   AND ( fa.[AccountSID] = bl.[BelongSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " gc"
                             +  " ON ( (fa.[ShareServer] = gc.[AccountDomain]) OR (fa.[AccountExp] = gc.[AccountDomain]) ) "
                             +  "   AND ( fa.[AccountExp] = gc.[AccountExp] ) "
                             +  "   AND ( fa.[AccountSID] = gc.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (bl.[AccountDomain] = ac.[AccountDomain]) OR (bl.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( bl.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( bl.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( (bl.[AccountDomain] = $) AND (bl.[AccountExp] = $) AND (bl.[AccountSID] = $) ) ORDER BY " + scriptCmd_UCase + "( fa.[FolderPath] ) "
                             +  " , gc.[DomainType], bl.[BelongDomain], gc.[AccountClass] Desc, " + scriptCmd_UCase + "( gc.[AccountName] ) "
                             +  " , fa.[AceType], fa.[AccessMask], fa.[AceFlags]"
                             ;
                    }
                } else {
                    // Plain form: folder entries naming the account. As in the compact form, the
                    // filter is on ac, so the account must exist in Accounts to be found.
                    return "SELECT fa.[FolderPath] FolderPath "
                         + " , fa.[AceType] AceType, fa.[AccessMask] AccessMask, fa.[AceFlags] AceFlags "
                         + " FROM " + FolderAclStore.StoreName + " fa"
                         +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( (fa.[ShareServer] = ac.[AccountDomain]) OR (fa.[AccountExp] = ac.[AccountDomain]) ) "
                         +  "   AND ( fa.[AccountExp] = ac.[AccountExp] ) "
                         +  "   AND ( fa.[AccountSID] = ac.[AccountSID] )"
                         + " WHERE ( (ac.[AccountDomain] = $) AND (ac.[AccountExp] = $) AND (ac.[AccountSID] = $) ) ORDER BY " + scriptCmd_UCase + "( fa.[FolderPath] ) "
                         +  " , fa.[AceType], fa.[AccessMask], fa.[AceFlags]"
                         ;
                }
            }

            /// <summary>
            /// Shares whose entries concern one account, bound by three markers. The share appears
            /// as a \\server\share path built as in FolderTreeTop, and rows sort by server and then
            /// share name ignoring case.
            /// </summary>
            public static string AccountShareAclTop( bool _bExpand, bool _bCompax )
            {
                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: ShareComplexAcl values, filtered through the joined
                        // Accounts row, so unmatched rows drop out.
                        return "SELECT '\\\\'" + scriptCmd_Strcat + "sc.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sc.[ShareName] SharePath "
                             + " , sc.[ComplexAcls] ComplexAcls "
                             + " FROM " + ShareComplexAclStore.StoreName + " sc"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (sc.[ShareServer] = ac.[AccountDomain]) OR (sc.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( sc.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( sc.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( (ac.[AccountDomain] = $) AND (ac.[AccountExp] = $) AND (ac.[AccountSID] = $) ) ORDER BY sc.[ShareServer], " + scriptCmd_UCase + "( sc.[ShareName] )"
                             ;
                    } else {
                        // Expanded form: share entries that reach the account through Belongs,
                        // with the granting group; the filter is on the Belongs account triple.
                        return "SELECT '\\\\'" + scriptCmd_Strcat + "sa.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sa.[ShareName] SharePath "
                             + " , sa.[AceType] AceType, sa.[AccessMask] AccessMask, sa.[AceFlags] AceFlags "
                             + " , bl.[BelongDomain] GroupDomain, bl.[BelongExp] GroupExp, bl.[BelongSID] GroupSID, gc.[AccountName] GroupName "
                             + " , bl.[AccountDomain] AccountDomain, bl.[AccountExp] AccountExp, bl.[AccountSID] AccountSID, ac.[AccountName] AccountName"
                             + " FROM " + ShareAclStore.StoreName + " sa"
                             +  " INNER JOIN " + BelongsStore.StoreName + " bl"
                             +  " ON ( (sa.[ShareServer] = bl.[BelongDomain]) OR (sa.[AccountExp] = bl.[BelongDomain]) ) "
                             +  "   AND ( sa.[AccountExp] = bl.[BelongExp] ) "
                             +  "   AND ( sa.[AccountSID] = bl.[BelongSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " gc"
                             +  " ON ( (sa.[ShareServer] = gc.[AccountDomain]) OR (sa.[AccountExp] = gc.[AccountDomain]) ) "
                             +  "   AND ( sa.[AccountExp] = gc.[AccountExp] ) "
                             +  "   AND ( sa.[AccountSID] = gc.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( (bl.[AccountDomain] = ac.[AccountDomain]) OR (bl.[AccountExp] = ac.[AccountDomain]) ) "
                             +  "   AND ( bl.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( bl.[AccountSID] = ac.[AccountSID] )"
                             + " WHERE ( (bl.[AccountDomain] = $) AND (bl.[AccountExp] = $) AND (bl.[AccountSID] = $) ) ORDER BY sa.[ShareServer], " + scriptCmd_UCase + "( sa.[ShareName] ) "
                             +  " , gc.[DomainType], bl.[BelongDomain], gc.[AccountClass] Desc, " + scriptCmd_UCase + "( gc.[AccountName] ) "
                             +  " , sa.[AceType], sa.[AccessMask], sa.[AceFlags]"
                             ;
                    }
                } else {
                    // Plain form: share entries naming the account, filtered through Accounts.
                    return "SELECT '\\\\'" + scriptCmd_Strcat + "sa.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sa.[ShareName] SharePath "
                         + " , sa.[AceType] AceType, sa.[AccessMask] AccessMask, sa.[AceFlags] AceFlags "
                         + " FROM " + ShareAclStore.StoreName + " sa"
                         +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( (sa.[ShareServer] = ac.[AccountDomain]) OR (sa.[AccountExp] = ac.[AccountDomain]) ) "
                         +  "   AND ( sa.[AccountExp] = ac.[AccountExp] ) "
                         +  "   AND ( sa.[AccountSID] = ac.[AccountSID] )"
                         + " WHERE ( (ac.[AccountDomain] = $) AND (ac.[AccountExp] = $) AND (ac.[AccountSID] = $) ) ORDER BY sa.[ShareServer], " + scriptCmd_UCase + "( sa.[ShareName] ) "
                         +  " , sa.[AceType], sa.[AccessMask], sa.[AceFlags]"
                         ;
                }
            }

            /// <summary>
            /// Merged tables for one account, bound by three markers, with rows sorted by folder
            /// path ignoring case.
            /// </summary>
            public static string AccountMergeAclTop( bool _bExpand, bool _bCompax )
            {
                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: MergeComplexAcl filtered on its own account columns. There
                        // is no join, so no Accounts row is needed.
                        return "SELECT mc.[FolderPath] FolderPath "
                             + " , mc.[ComplexAcls] ComplexAcls "
                             + " FROM " + MergeComplexAclStore.StoreName + " mc"
                             + " WHERE ( (mc.[AccountDomain] = $) AND (mc.[AccountExp] = $) AND (mc.[AccountSID] = $) ) ORDER BY " + scriptCmd_UCase + "( mc.[FolderPath] )"
                             ;
                    } else {
                        // Expanded form: MergeBelongAcl rows of the account, filtered on mb
                        // itself, with names for the account and both groups from three LEFT
                        // JOINs.
                        return "SELECT mb.[FolderPath] FolderPath "
                             + " , mb.[AceType] AceType, mb.[AccessMask] AccessMask, mb.[AceFlags] AceFlags "
                             + " , mb.[AccountDomain] AccountDomain, mb.[AccountExp] AccountExp, mb.[AccountSID] AccountSID, ac.[AccountName] AccountName "
                             + " , mb.[SGroupDomain] SGroupDomain, mb.[SGroupExp] SGroupExp, mb.[SGroupSID] SGroupSID, sgc.[AccountName] SGroupName "
                             + " , mb.[FGroupDomain] FGroupDomain, mb.[FGroupExp] FGroupExp, mb.[FGroupSID] FGroupSID, fgc.[AccountName] FGroupName "
                             + " FROM " + MergeBelongAclStore.StoreName + " mb"
                             +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                             +  " ON ( mb.[AccountDomain] = ac.[AccountDomain] ) "
                             +  "   AND ( mb.[AccountExp] = ac.[AccountExp] ) "
                             +  "   AND ( mb.[AccountSID] = ac.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " sgc"
                             +  " ON ( mb.[SGroupDomain] = sgc.[AccountDomain] ) "
                             +  "   AND ( mb.[SGroupExp] = sgc.[AccountExp] ) "
                             +  "   AND ( mb.[SGroupSID] = sgc.[AccountSID] ) "
                             +  " LEFT JOIN " + AccountsStore.StoreName + " fgc"
                             +  " ON ( mb.[FGroupDomain] = fgc.[AccountDomain] ) "
                             +  "   AND ( mb.[FGroupExp] = fgc.[AccountExp] ) "
                             +  "   AND ( mb.[FGroupSID] = fgc.[AccountSID] )"
                             + " WHERE ( (mb.[AccountDomain] = $) AND (mb.[AccountExp] = $) AND (mb.[AccountSID] = $) ) ORDER BY " + scriptCmd_UCase + "( mb.[FolderPath] ) "
                             +  " , sgc.[DomainType], mb.[SGroupDomain], sgc.[AccountClass] Desc, " + scriptCmd_UCase + "( sgc.[AccountName] ) "
                             +  " , fgc.[DomainType], mb.[FGroupDomain], fgc.[AccountClass] Desc, " + scriptCmd_UCase + "( fgc.[AccountName] ) "
                             +  " , mb.[AceType], mb.[AccessMask], mb.[AceFlags]"
                             ;
                    }
                } else {
                    // Plain form: MergeAcl entries filtered through the joined Accounts row, so
                    // the account must exist there.
                    return "SELECT ma.[FolderPath] FolderPath "
                         + " , ma.[AceType] AceType, ma.[AccessMask] AccessMask, ma.[AceFlags] AceFlags "
                         + " FROM " + MergeAclStore.StoreName + " ma"
                         +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                         +  " ON ( ( ma.[ShareServer] = ac.[AccountDomain] ) OR ( ma.[AccountExp] = ac.[AccountDomain] ) ) "
                         +  "   AND ( ma.[AccountExp] = ac.[AccountExp] ) "
                         +  "   AND ( ma.[AccountSID] = ac.[AccountSID] )"
                         + " WHERE ( (ac.[AccountDomain] = $) AND (ac.[AccountExp] = $) AND (ac.[AccountSID] = $) ) ORDER BY " + scriptCmd_UCase + "( ma.[FolderPath] ) "
                         +  " , ma.[AceType], ma.[AccessMask], ma.[AceFlags]"
                         ;
                }
            }
        };

        /// <summary>
        /// Export query builders. Each row alternates label columns and value columns: a label is a
        /// field name framed by five backslashes on each side (the C# literal doubles each one),
        /// and the comma after it starts the value column. An account value is
        /// domain\expression\SID\name, with IfNull turning a missing expression or name into an
        /// empty part, so domain D, expression E, SID S and no name give D\E\S\. A NULL domain or
        /// SID makes the whole value NULL. The WHERE text is chosen first and spliced in before
        /// ORDER BY, with its markers unconverted.
        /// </summary>
        public class StoreDataCsv
        {
            /// <summary>
            /// Export of folder entries by folder. _sPath and _bRcc choose the filter, and _bExpand
            /// and _bCompax choose the source table as in FolderAccountAclTop. _sPath is passed by
            /// reference because the recursive form may append a wildcard, and the changed value is
            /// what the caller holds for the marker.
            /// </summary>
            public static string FolderAccountAclCsv( ref string _sPath, bool _bExpand, bool _bCompax, bool _bRcc )
            {
                string sWhere = "";
                // Path given, not recursive: rows of exactly that folder path, with one marker.
                if (! string.IsNullOrEmpty( _sPath )  &&  (! _bRcc)) {
                    sWhere = " WHERE ( xx.[FolderPath] = $ )";
                } else if (! string.IsNullOrEmpty( _sPath )  &&  _bRcc) {
                    // Path given, recursive: LIKE with a trailing % matches the path and
                    // everything that starts with it, and a path already ending in % is left as
                    // is. Example: \\S1\Data becomes \\S1\Data%, which matches \\S1\Data\Sub but
                    // also \\S1\DataOld. Any % or _ inside the path also acts as a wildcard, and
                    // SQLite's LIKE ignores ASCII case by default.
                    if (! _sPath.EndsWith( "%" ))
                        _sPath += "%";
                    sWhere = " WHERE ( xx.[FolderPath] Like $ )";
                } else if (string.IsNullOrEmpty( _sPath )  &&  (! _bRcc)) {
                    // No path, not recursive: rows whose FolderPath equals their own
                    // \\server\share path, which are the entries at the root folder of each share.
                    // There is no marker.
                    sWhere = " WHERE ( '\\\\'" + scriptCmd_Strcat + "xx.[ShareServer]"
                           + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[ShareName] = xx.[FolderPath] )";
                } else {
                    // No path, recursive: no filter, so every row of the source table is exported.
                    sWhere = "";
                }

                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: FolderComplexAcl with labelled account and ComplexAcls
                        // columns. The account comes from the table's own domain column, joined to
                        // Accounts on exact domain equality.
                        string sSelect =
                           "SELECT xx.[FolderPath], '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                          +  " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'ComplexAcls'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ComplexAcls]"
                          + " FROM " + FolderComplexAclStore.StoreName + " xx"
                          +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                          +  " ON ( xx.[AccountDomain] = ac.[AccountDomain] ) "
                          +  "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                          +  "   AND ( xx.[AccountSID] = ac.[AccountSID] )"
                          + sWhere
                          +  " ORDER BY " + scriptCmd_UCase + "( xx.[FolderPath] ), ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                        ;

                        return sSelect;
                    } else {
                        // Expanded form: entries carried through Belongs. The first account value
                        // is the reached account from bl. The second, also labelled AccountName,
                        // is the group the entry names, built from ShareServer, the entry's
                        // expression and SID, and gc's name. Labelled type, mask and flags follow.
                        string sSelect =
                           "SELECT xx.[FolderPath], '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',bl.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(bl.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "bl.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                          +  " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(gc.[AccountName],'')"
                          +  " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceType]"
                          +  ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccessMask]"
                          +  ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceFlags]"
                          + " FROM " + FolderAclStore.StoreName + " xx"
                          +  " INNER JOIN " + BelongsStore.StoreName + " bl"
                          +  " ON ( (xx.[ShareServer] = bl.[BelongDomain]) OR (xx.[AccountExp] = bl.[BelongDomain]) ) "
                          +  "   AND ( xx.[AccountExp] = bl.[BelongExp] ) "
                          +  "   AND ( xx.[AccountSID] = bl.[BelongSID] ) "
                          +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                          +  " ON ( (bl.[AccountDomain] = ac.[AccountDomain]) OR (bl.[AccountExp] = ac.[AccountDomain]) ) "
                          +  "   AND ( bl.[AccountExp] = ac.[AccountExp] ) "
                          +  "   AND ( bl.[AccountSID] = ac.[AccountSID] ) "
                          +  " LEFT JOIN " + AccountsStore.StoreName + " gc"
                          +  " ON ( (xx.[ShareServer] = gc.[AccountDomain]) OR (xx.[AccountExp] = gc.[AccountDomain]) ) "
                          +  "   AND ( xx.[AccountExp] = gc.[AccountExp] ) "
                          +  "   AND ( xx.[AccountSID] = gc.[AccountSID] )"
                          + sWhere
                          +  " ORDER BY " + scriptCmd_UCase + "( xx.[FolderPath] ), ac.[DomainType], bl.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                          +  "  , xx.[AceType], xx.[AccessMask] ,xx.[AceFlags]"
                        ;

                        return sSelect;
                    }
                } else {
                    // Direct entries: one labelled account value built from ShareServer and the
                    // entry's expression and SID, then type, mask and flags. As in
                    // FolderAccountAclTop, an entry that matches two Accounts rows is exported
                    // twice.
                    string sSelect =
                       "SELECT xx.[FolderPath], '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat 
                     + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                      +  ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceType]"
                      +  ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccessMask]"
                      +  ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceFlags]"
                      + " FROM " + FolderAclStore.StoreName + " xx"
                      +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                      +  " ON ( (xx.[ShareServer] = ac.[AccountDomain]) OR (xx.[AccountExp] = ac.[AccountDomain]) ) "
                      +  "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                      +  "   AND ( xx.[AccountSID] = ac.[AccountSID] )"
                      + sWhere
                      +  " ORDER BY " + scriptCmd_UCase + "( xx.[FolderPath] ), ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                      +  "  , xx.[AceType], xx.[AccessMask] ,xx.[AceFlags]"
                    ;

                    return sSelect;
                }
            }

            /// <summary>
            /// Export of share entries by share. A non-empty _sPath only turns on the filter on
            /// server and share, two markers bound in that order; the path text is neither used nor
            /// changed. The flags pick the source as in ShareAccountAclTop, and each row starts
            /// with the \\server\share path.
            /// </summary>
            public static string ShareAccountAclCsv( ref string _sPath, bool _bExpand, bool _bCompax, bool _bRcc )
            {
                string sWhere = "";
                if (! string.IsNullOrEmpty( _sPath )) {
                    sWhere = " WHERE ( (xx.[ShareServer] = $) AND (xx.[ShareName] = $) )";
                } else {
                    sWhere = "";
                }

                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: ShareComplexAcl rows with labelled account and
                        // ComplexAcls, joined on exact domain.
                        return "SELECT '\\\\'" + scriptCmd_Strcat + "xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[ShareName], '\\\\\\\\\\'" + scriptCmd_Strcat
                         + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                          +   ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'ComplexAcls'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ComplexAcls]"
                          +   " FROM " + ShareComplexAclStore.StoreName + " xx"
                          +   " LEFT JOIN " + AccountsStore.StoreName + " ac"
                          +   " ON ( xx.[AccountDomain] = ac.[AccountDomain] ) "
                          +   "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                          +   "   AND ( xx.[AccountSID] = ac.[AccountSID] )"
                          +   sWhere +   " ORDER BY xx.[ShareServer], xx.[ShareName], ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                        ;
                    } else {
                        // Expanded form: the reached account from Belongs, then the granting group
                        // built from the entry, then labelled type, mask and flags.
                        return "SELECT '\\\\'" + scriptCmd_Strcat + "xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[ShareName], '\\\\\\\\\\'" + scriptCmd_Strcat
                         + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',bl.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat 
                         + scriptCmd_IsNull + "(bl.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "bl.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                          + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(gc.[AccountName],'')"
                          + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceType]"
                          + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccessMask]"
                          + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceFlags]"
                          + " FROM " + ShareAclStore.StoreName + " xx"
                          + " INNER JOIN " + BelongsStore.StoreName + " bl"
                          + " ON ( (xx.[ShareServer] = bl.[BelongDomain]) OR (xx.[AccountExp] = bl.[BelongDomain]) ) "
                          +  "   AND ( xx.[AccountExp] = bl.[BelongExp] ) "
                          +  "   AND ( xx.[AccountSID] = bl.[BelongSID] ) "
                          +  " LEFT JOIN " + AccountsStore.StoreName + " ac"
                          +  " ON ( (bl.[AccountDomain] = ac.[AccountDomain]) OR (bl.[AccountExp] = ac.[AccountDomain]) ) "
                          +  "   AND ( bl.[AccountExp] = ac.[AccountExp] ) "
                          +  "   AND ( bl.[AccountSID] = ac.[AccountSID] ) "
                          +  " LEFT JOIN " + AccountsStore.StoreName + " gc"
                          +  " ON ( (xx.[ShareServer] = gc.[AccountDomain]) OR (xx.[AccountExp] = gc.[AccountDomain]) ) "
                          +  "   AND ( xx.[AccountExp] = gc.[AccountExp] ) "
                          +  "   AND ( xx.[AccountSID] = gc.[AccountSID] )"
                          +  sWhere +  " ORDER BY xx.[ShareServer], xx.[ShareName], ac.[DomainType], xx.[ShareServer], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                          +   "  , xx.[AceType], xx.[AccessMask] ,xx.[AceFlags]"
                        ;
                    }
                } else {
                    // Direct share entries, each with its labelled account value and entry values.
                    return "SELECT '\\\\'" + scriptCmd_Strcat + "xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[ShareName], '\\\\\\\\\\'" + scriptCmd_Strcat
                     + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat 
                     + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                      + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceType]"
                      + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccessMask]"
                      + ", '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceFlags]"
                      + " FROM " + ShareAclStore.StoreName + " xx"
                      + " LEFT JOIN " + AccountsStore.StoreName + " ac"
                      +  " ON ( (xx.[ShareServer] = ac.[AccountDomain]) OR (xx.[AccountExp] = ac.[AccountDomain]) ) "
                      +  "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                      +  "   AND ( xx.[AccountSID] = ac.[AccountSID] )"
                      +  sWhere +   " ORDER BY xx.[ShareServer], xx.[ShareName], ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                      +   "  , xx.[AceType], xx.[AccessMask] ,xx.[AceFlags]"
                    ;
                }
            }

            /// <summary>
            /// Export of merged entries by folder. It uses the same four-way filter as
            /// FolderAccountAclCsv over MergeComplexAcl, MergeBelongAcl or MergeAcl.
            /// </summary>
            public static string MergeAccountAclCsv( ref string _sPath, bool _bExpand, bool _bCompax, bool _bRcc )
            {
                string sWhere = "";
                if (! string.IsNullOrEmpty( _sPath )  &&  (! _bRcc)) {
                    sWhere = " WHERE ( xx.[FolderPath] = $ )";
                } else if (! string.IsNullOrEmpty( _sPath )  &&  _bRcc) {
                    // Unlike FolderAccountAclCsv, this appends % even when one is already there. A
                    // path ending in % becomes %%, which LIKE matches the same way.
                    _sPath += "%";
                    sWhere = " WHERE ( xx.[FolderPath] Like $ )";
                } else if (string.IsNullOrEmpty( _sPath )  &&  (! _bRcc)) {
                    // No path, not recursive: the rows at each share's root path, as in
                    // FolderAccountAclCsv.
                    sWhere = " WHERE ( '\\\\'" + scriptCmd_Strcat + "xx.[ShareServer]"
                        + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[ShareName] = xx.[FolderPath] )";
                } else {
                    sWhere = "";
                }

                if (_bExpand) {
                    if (_bCompax) {
                        // Compact merged rows with labelled account and ComplexAcls, joined to
                        // Accounts on exact domain.
                        return "SELECT xx.[FolderPath], '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccountDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'ComplexAcls'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ComplexAcls]"
                          + " FROM " + MergeComplexAclStore.StoreName + " xx"
                          +   " LEFT JOIN " + AccountsStore.StoreName + " ac"
                          +   " ON ( xx.[AccountDomain] = ac.[AccountDomain] ) "
                          +   "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                          +   "   AND ( xx.[AccountSID] = ac.[AccountSID] )"
                          +   sWhere + " ORDER BY " + scriptCmd_UCase + "( xx.[FolderPath] ), ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] )"
                        ;
                    } else {
                        // Expanded merged rows: the account value, then the folder group (FGroup),
                        // then the share group (SGroup), each with its name from Accounts,
                        // followed by labelled type, mask and flags.
                        return "SELECT xx.[FolderPath], '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[FGroupDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[FGroupExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[FGroupSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(fgc.[AccountName],'')"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[SGroupDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[SGroupExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[SGroupSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(sgc.[AccountName],'')"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceType]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccessMask]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceFlags]"
                          + " FROM " + MergeBelongAclStore.StoreName + " xx"
                          +   " LEFT JOIN " + AccountsStore.StoreName + " ac"
                          +   " ON ( xx.[AccountDomain] = ac.[AccountDomain] ) "
                          +   "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                          +   "   AND ( xx.[AccountSID] = ac.[AccountSID] ) "
                          +   " LEFT JOIN " + AccountsStore.StoreName + " sgc"
                          +   " ON ( xx.[SGroupDomain] = sgc.[AccountDomain] ) "
                          +   "   AND ( xx.[SGroupExp] = sgc.[AccountExp] ) "
                          +   "   AND ( xx.[SGroupSID] = sgc.[AccountSID] ) "
                          +   " LEFT JOIN " + AccountsStore.StoreName + " fgc"
                          +   " ON ( xx.[FGroupDomain] = fgc.[AccountDomain] ) "
                          +   "   AND ( xx.[FGroupExp] = fgc.[AccountExp] ) "
                          +   "   AND ( xx.[FGroupSID] = fgc.[AccountSID] )"
                          +   sWhere + " ORDER BY " + scriptCmd_UCase + "( xx.[FolderPath] ), ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                          +   "  , xx.[AceType], xx.[AccessMask] ,xx.[AceFlags]"
                        ;
                    }
                } else {
                    // Plain merged rows from MergeAcl, with the account built from ShareServer as
                    // in the direct folder export.
                    return "SELECT xx.[FolderPath], '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                     + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceType]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccessMask]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AceFlags]"
                      + " FROM " + MergeAclStore.StoreName + " xx"
                      +   " LEFT JOIN " + AccountsStore.StoreName + " ac"
                      +   " ON ( (xx.[ShareServer] = ac.[AccountDomain]) OR (xx.[AccountExp] = ac.[AccountDomain]) ) "
                      +   "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                      +   "   AND ( xx.[AccountSID] = ac.[AccountSID] )"
                      +   sWhere + " ORDER BY " + scriptCmd_UCase + "( xx.[FolderPath] ), ac.[DomainType], ac.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ) "
                      +   "  , xx.[AceType], xx.[AccessMask] ,xx.[AceFlags]"
                    ;
                }
            }


            /// <summary>
            /// Export of folder entries by account. A non-empty _sPath turns on a three-marker
            /// filter bound as domain, expression and SID; the path text is not used. The filter
            /// always names xx, and each branch gives xx a different table: Accounts in the compact
            /// and plain forms, Belongs in the expanded form. The test therefore applies to the
            /// Accounts row in the first two and to the reached account in the third.
            /// </summary>
            public static string AccountFolderAclCsv( ref string _sPath, bool _bExpand, bool _bCompax, bool _bRcc )
            {
                string sWhere = "";
                if (! string.IsNullOrEmpty( _sPath )) {
                    // Filter text written against xx, whichever table a branch binds to that
                    // alias.
                    sWhere = " WHERE ( (xx.[AccountDomain] = $) AND (xx.[AccountExp] = $) AND (xx.[AccountSID] = $) )";
                } else {
                    sWhere = "";
                }

                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: FolderComplexAcl joined to Accounts as xx. With the filter
                        // on, rows without an Accounts match drop out. Rows sort by account and
                        // then folder path.
                        return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',fc.[AccountDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(fc.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "fc.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName], fc.[FolderPath]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'ComplexAcls'" + scriptCmd_Strcat + "'\\\\\\\\\\',fc.[ComplexAcls]"
                          + " FROM " + FolderComplexAclStore.StoreName + " fc"
                          +   " LEFT JOIN " + AccountsStore.StoreName + " xx"
                          +   " ON ( fc.[AccountDomain] = xx.[AccountDomain] ) "
                          +   "   AND ( fc.[AccountExp] = xx.[AccountExp] ) "
                          +   "   AND ( fc.[AccountSID] = xx.[AccountSID] )"
                          +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), " + scriptCmd_UCase + "( fc.[FolderPath] )"
                        ;
                    } else {
                        // Expanded form: xx is the Belongs row of the reached account, so the
                        // filter applies to it. The second value is the granting group, and the
                        // folder path follows it.
                        return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                     + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[ShareServer]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(fa.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "fa.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(gc.[AccountName],''), fa.[FolderPath]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[AceType]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[AccessMask]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[AceFlags]"
                      + " FROM " + FolderAclStore.StoreName + " fa"
                      +   " INNER JOIN " + BelongsStore.StoreName + " xx"
                      +   " ON ( (fa.[ShareServer] = xx.[BelongDomain]) OR (fa.[AccountExp] = xx.[BelongDomain]) ) "
                      +   "   AND ( fa.[AccountExp] = xx.[BelongExp] ) "
                      +   "   AND ( fa.[AccountSID] = xx.[BelongSID] ) "
                      +   " LEFT JOIN " + AccountsStore.StoreName + " ac"
                      +   " ON ( (xx.[AccountDomain] = ac.[AccountDomain]) OR (xx.[AccountExp] = ac.[AccountDomain]) ) "
                      +   "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                      +   "   AND ( xx.[AccountSID] = ac.[AccountSID] ) "
                      +   " LEFT JOIN " + AccountsStore.StoreName + " gc"
                      +   " ON ( (fa.[ShareServer] = gc.[AccountDomain]) OR (fa.[AccountExp] = gc.[AccountDomain]) ) "
                      +   "   AND ( fa.[AccountExp] = gc.[AccountExp] ) "
                      +   "   AND ( fa.[AccountSID] = gc.[AccountSID] )"
                      +   sWhere + " ORDER BY ac.[DomainType], xx.[AccountDomain], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ), " + scriptCmd_UCase + "( fa.[FolderPath] ) "
                      +   "  , fa.[AceType], fa.[AccessMask] ,fa.[AceFlags]"
                        ;
                    }
                } else {
                    // Plain form: the entry's own account, with xx as the Accounts row found
                    // through the ShareServer-or-AccountExp match.
                    return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                     + scriptCmd_IsNull + "(fa.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "fa.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName], fa.[FolderPath]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[AceType]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[AccessMask]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',fa.[AceFlags]"
                      + " FROM " + FolderAclStore.StoreName + " fa"
                      +   " LEFT JOIN " + AccountsStore.StoreName + " xx"
                      +   " ON ( (fa.[ShareServer] = xx.[AccountDomain]) OR (fa.[AccountExp] = xx.[AccountDomain]) ) "
                      +   "   AND ( fa.[AccountExp] = xx.[AccountExp] ) "
                      +   "   AND ( fa.[AccountSID] = xx.[AccountSID] )"
                      +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), " + scriptCmd_UCase + "( fa.[FolderPath] ) "
                      +   "  , fa.[AceType], fa.[AccessMask] ,fa.[AceFlags]"
                        ;
                }
            }

            /// <summary>
            /// Export of share entries by account, with the same filter and xx scheme as
            /// AccountFolderAclCsv; each row carries a \\server\share path where the folder export
            /// has a folder path.
            /// </summary>
            public static string AccountShareAclCsv( ref string _sPath, bool _bExpand, bool _bCompax, bool _bRcc )
            {
                string sWhere = "";
                if (! string.IsNullOrEmpty( _sPath )) {
                    sWhere = " WHERE ( (xx.[AccountDomain] = $) AND (xx.[AccountExp] = $) AND (xx.[AccountSID] = $) )";
                } else {
                    sWhere = "";
                }

                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: ShareComplexAcl with xx as Accounts, joined on exact
                        // domain, followed by the share path and ComplexAcls.
                        return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',sc.[AccountDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(sc.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sc.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName], '\\\\'"
                         + scriptCmd_Strcat + "sc.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sc.[ShareName]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'ComplexAcls'" + scriptCmd_Strcat + "'\\\\\\\\\\',sc.[ComplexAcls]"
                          + " FROM " + ShareComplexAclStore.StoreName + " sc"
                          +   " LEFT JOIN " + AccountsStore.StoreName + " xx"
                          +   " ON ( sc.[AccountDomain] = xx.[AccountDomain] ) "
                          +   "   AND ( sc.[AccountExp] = xx.[AccountExp] ) "
                          +   "   AND ( sc.[AccountSID] = xx.[AccountSID] )"
                          +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), sc.[ShareServer], sc.[ShareName]"
                        ;
                    } else {
                        // Expanded form: share entries through Belongs, aliased xx, followed by
                        // the granting group and the share path.
                        return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',xx.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                     + scriptCmd_IsNull + "(xx.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "xx.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(ac.[AccountName],''), ac.[FullName]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[ShareServer]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(sa.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sa.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(gc.[AccountName],''), '\\\\'"
                         + scriptCmd_Strcat + "sa.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sa.[ShareName]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[AceType]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[AccessMask]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[AceFlags]"
                      + " FROM " + ShareAclStore.StoreName + " sa"
                      +   " INNER JOIN " + BelongsStore.StoreName + " xx"
                      +   " ON ( (sa.[ShareServer] = xx.[BelongDomain]) OR (sa.[AccountExp] = xx.[BelongDomain]) ) "
                      +   "   AND ( sa.[AccountExp] = xx.[BelongExp] ) "
                      +   "   AND ( sa.[AccountSID] = xx.[BelongSID] ) "
                      +   " LEFT JOIN " + AccountsStore.StoreName + " ac"
                      +   " ON ( (xx.[AccountDomain] = ac.[AccountDomain]) OR (xx.[AccountExp] = ac.[AccountDomain]) ) "
                      +   "   AND ( xx.[AccountExp] = ac.[AccountExp] ) "
                      +   "   AND ( xx.[AccountSID] = ac.[AccountSID] ) "
                      +   " LEFT JOIN " + AccountsStore.StoreName + " gc"
                      +   " ON ( (sa.[ShareServer] = gc.[AccountDomain]) OR (sa.[AccountExp] = gc.[AccountDomain]) ) "
                      +   "   AND ( sa.[AccountExp] = gc.[AccountExp] ) "
                      +   "   AND ( sa.[AccountSID] = gc.[AccountSID] )"
                      +   sWhere + " ORDER BY ac.[DomainType], sa.[ShareServer], ac.[AccountClass] Desc, " + scriptCmd_UCase + "( ac.[AccountName] ), sa.[ShareServer], sa.[ShareName] "
                      +   "  , sa.[AceType], sa.[AccessMask] ,sa.[AceFlags]"
                        ;
                    }
                } else {
                    // Plain form: share entries with xx as the matching Accounts row.
                    return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                     + scriptCmd_IsNull + "(sa.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sa.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName], '\\\\'"
                     + scriptCmd_Strcat + "sa.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "sa.[ShareName]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[AceType]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[AccessMask]"
                      + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',sa.[AceFlags]"
                      + " FROM " + ShareAclStore.StoreName + " sa"
                      +   " LEFT JOIN " + AccountsStore.StoreName + " xx"
                      +   " ON ( (sa.[ShareServer] = xx.[AccountDomain]) OR (sa.[AccountExp] = xx.[AccountDomain]) ) "
                      +   "   AND ( sa.[AccountExp] = xx.[AccountExp] ) "
                      +   "   AND ( sa.[AccountSID] = xx.[AccountSID] )"
                      +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), sa.[ShareServer], sa.[ShareName] "
                      +   "  , sa.[AceType], sa.[AccessMask] ,sa.[AceFlags]"
                        ;
                }
            }

            /// <summary>
            /// Export of merged entries by account. Here xx is Accounts in all three forms, so the
            /// filter needs a matching account row. The folder path follows the account values.
            /// </summary>
            public static string AccountMergeAclCsv( ref string _sPath, bool _bExpand, bool _bCompax, bool _bRcc )
            {
                string sWhere = "";
                if (! string.IsNullOrEmpty( _sPath )) {
                    sWhere = " WHERE ( (xx.[AccountDomain] = $) AND (xx.[AccountExp] = $) AND (xx.[AccountSID] = $) )";
                } else {
                    sWhere = "";
                }

                if (_bExpand) {
                    if (_bCompax) {
                        // Compact form: MergeComplexAcl with xx as Accounts, joined on exact
                        // domain.
                        return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',mc.[AccountDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(mc.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "mc.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName], mc.[FolderPath]"
                          + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'ComplexAcls'" + scriptCmd_Strcat + "'\\\\\\\\\\',mc.[ComplexAcls]"
                          + " FROM " + MergeComplexAclStore.StoreName + " mc"
                          +   " LEFT JOIN " + AccountsStore.StoreName + " xx"
                          +   " ON ( mc.[AccountDomain] = xx.[AccountDomain] ) "
                          +   "   AND ( mc.[AccountExp] = xx.[AccountExp] ) "
                          +   "   AND ( mc.[AccountSID] = xx.[AccountSID] )"
                          +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), " + scriptCmd_UCase + "( mc.[FolderPath] )"
                        ;
                    } else {
                        // Expanded form: MergeBelongAcl with xx as the account's Accounts row. The
                        // folder group value comes before the share group value, and the folder
                        // path follows both.
                        return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',mb.[AccountDomain]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                         + scriptCmd_IsNull + "(mb.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "mb.[AccountSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName]"
                         + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',mb.[FGroupDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(mb.[FGroupExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "mb.[FGroupSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(fgc.[AccountName],'')"
                         + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',mb.[SGroupDomain]" + scriptCmd_Strcat + "'\\'"
                         + scriptCmd_Strcat + scriptCmd_IsNull + "(mb.[SGroupExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "mb.[SGroupSID]"
                         + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(sgc.[AccountName],''), mb.[FolderPath]"
                         + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',mb.[AceType]"
                         + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',mb.[AccessMask]"
                         + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',mb.[AceFlags]"
                         + " FROM " + MergeBelongAclStore.StoreName + " mb"
                         + " LEFT JOIN " + AccountsStore.StoreName + " xx"
                         +   " ON ( mb.[AccountDomain] = xx.[AccountDomain] ) "
                         +   "   AND ( mb.[AccountExp] = xx.[AccountExp] ) "
                         +   "   AND ( mb.[AccountSID] = xx.[AccountSID] )"
                         +   " LEFT JOIN " + AccountsStore.StoreName + " sgc"
                         +   " ON ( mb.[SGroupDomain] = sgc.[AccountDomain] ) "
                         +   "   AND ( mb.[SGroupExp] = sgc.[AccountExp] ) "
                         +   "   AND ( mb.[SGroupSID] = sgc.[AccountSID] )"
                         +   " LEFT JOIN " + AccountsStore.StoreName + " fgc"
                         +   " ON ( mb.[FGroupDomain] = fgc.[AccountDomain] ) "
                         +   "   AND ( mb.[FGroupExp] = fgc.[AccountExp] ) "
                         +   "   AND ( mb.[FGroupSID] = fgc.[AccountSID] )"
                         +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), " + scriptCmd_UCase + "( mb.[FolderPath] )"
                         +   "  , mb.[AceType], mb.[AccessMask] ,mb.[AceFlags]"
                        ;
                    }
                } else {
                    // Plain form: MergeAcl, with xx matched by the ShareServer-or-AccountExp test.
                    return "SELECT '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccountName'" + scriptCmd_Strcat + "'\\\\\\\\\\',ma.[ShareServer]" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat
                     + scriptCmd_IsNull + "(ma.[AccountExp],'')" + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + "ma.[AccountSID]"
                     + scriptCmd_Strcat + "'\\'" + scriptCmd_Strcat + scriptCmd_IsNull + "(xx.[AccountName],''), xx.[FullName], ma.[FolderPath]"
                     + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceType'" + scriptCmd_Strcat + "'\\\\\\\\\\',ma.[AceType]"
                     + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AccessMask'" + scriptCmd_Strcat + "'\\\\\\\\\\',ma.[AccessMask]"
                     + " , '\\\\\\\\\\'" + scriptCmd_Strcat + "'AceFlags'" + scriptCmd_Strcat + "'\\\\\\\\\\',ma.[AceFlags]"
                      + " FROM " + MergeAclStore.StoreName + " ma"
                      + " LEFT JOIN " + AccountsStore.StoreName + " xx"
                      +   " ON ( (ma.[ShareServer] = xx.[AccountDomain]) OR (ma.[AccountExp] = xx.[AccountDomain]) ) "
                      +   "   AND ( ma.[AccountExp] = xx.[AccountExp] ) "
                      +   "   AND ( ma.[AccountSID] = xx.[AccountSID] )"
                      +   sWhere + " ORDER BY xx.[DomainType], xx.[AccountDomain], xx.[AccountClass] Desc, " + scriptCmd_UCase + "( xx.[AccountName] ), " + scriptCmd_UCase + "( ma.[FolderPath] )"
                      +   "  , ma.[AceType], ma.[AccessMask] ,ma.[AceFlags]"
                    ;
                }
            }
        };
    }
}
