/*
 * Builds a snapshot of who can reach what on configured network folders. It reads folder paths and
 * credentials from an application config, then fills a database store with shares, share ACLs,
 * folders, folder ACLs, accounts and group memberships, and finally derives combined permission
 * masks per account. Main hands its arguments to execDataEnums. That method first builds the
 * static DomainInfo that later steps use to map server names, then recreates the store tables and
 * runs the share, folder, account, member and calculation steps in that order, because each later
 * step reads rows written by earlier ones. Failures are wrapped in dataEnumException, whose code
 * becomes the exit code.
 */
using System;
using System.Collections;
using System.Threading;
using System.Management;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Data;
using System.Data.Common;
using System.Reflection;
using static ADFolder.ADFolderStore;

namespace ADFolder
{
    /// <summary>
    /// Holds only static members and nested helper types. A run is a single pass through
    /// execDataEnums, and the static fields below carry state between its steps, so two runs in one
    /// process would share them.
    /// </summary>
    class ADEnums
    {
        //*****************************************************
        // DomainInfo
        //*****************************************************
        private class DomainInfo
        {
            /// <summary>
            /// Upper-cased local computer name; isLocal and cnvLocal2Machine compare against it.
            /// </summary>
            public string machineName;
            /// <summary>
            /// Null when the machine name equals the user domain name. In that case every domain
            /// lookup below is skipped, and isDomain returns false for any name because
            /// Equals(null) is false.
            /// </summary>
            public string domainName;
            /// <summary>
            /// DNS name of the domain, or null outside a domain; enumMembers turns it into an
            /// LDAP-style base such as dc=a,dc=b.
            /// </summary>
            public string DnsDomainName;
            /// <summary>
            /// Server returned by NativeMethods._NetGetDCName for domainName; cnvConServer
            /// substitutes it whenever a name equals the domain name.
            /// </summary>
            public string logonServer;
            /// <summary>
            /// Names of the domain's servers from NativeMethods._NetServerEnum, or null outside a
            /// domain; isDC and cnvDc2Domain search this list.
            /// </summary>
            public string[] dcServers;
            /// <summary>
            /// Result of NativeMethods._DsEnumerateDomainTrusts asked at the logon server, or null
            /// outside a domain.
            /// </summary>
            public string[] trustedDomains;
            /// <summary>
            /// Fills every field in a fixed order: the domain name decides whether the three
            /// lookups run, and they all query the logon server found first. Any exception,
            /// including one from the native calls, is wrapped in dataEnumException with the
            /// resource return code and message. execDataEnums turns that into the exit code before
            /// any store work starts.
            /// </summary>
            public DomainInfo()
            {
                try
                {
                    // Upper-cased once here so that the later ordinal Equals comparisons match
                    // upper-case names.
                    machineName = System.Environment.MachineName.ToUpper();
                    // Equals here is ordinal and case-sensitive, comparing the raw machine name
                    // with the user domain name. When they match, as with a local logon where both
                    // are the computer name, domainName becomes null.
                    domainName = (System.Environment.MachineName.Equals(System.Environment.UserDomainName) ? null : System.Environment.UserDomainName.ToUpper());
                    // Resolved before the three lookups below because each of them is asked at
                    // this server.
                    logonServer = NativeMethods._NetGetDCName(domainName);
                    DnsDomainName = getDnsDomainName(domainName, logonServer);
                    dcServers = getDcServers(domainName, logonServer);
                    trustedDomains = getTrustedDomains(domainName, logonServer);
                }
                catch (Exception exp)
                {
                    throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeドメイン情報取得エラー),
                        Properties.Resources.ErrMsgドメイン情報取得エラー, exp);
                }
            }
            /// <summary>
            /// Returns null outside a domain; otherwise the DNS name comes from
            /// NativeMethods._DsEnumerateDomainTrustsEx asked at the logon server.
            /// </summary>
            private string getDnsDomainName(string _domainName, string _logonServer)
            {
                if (_domainName != null)
                {
                    return NativeMethods._DsEnumerateDomainTrustsEx(_logonServer);
                }
                else
                {
                    return null;
                }
            }
            /// <summary>
            /// Returns null outside a domain, so isDC and cnvDc2Domain treat no name as a domain
            /// server; otherwise it lists the domain's servers as seen from the logon server.
            /// </summary>
            private string[] getDcServers(string _domainName, string _logonServer)
            {
                if (_domainName != null)
                {
                    return NativeMethods._NetServerEnum(_logonServer, _domainName);
                }
                else
                {
                    return null;
                }
            }
            /// <summary>
            /// Same null rule as the two lookups above; the trust list is only stored in the field
            /// here.
            /// </summary>
            private string[] getTrustedDomains(string _domainName, string _logonServer)
            {
                if (_domainName != null)
                {
                    return NativeMethods._DsEnumerateDomainTrusts(_logonServer);
                }
                else
                {
                    return null;
                }
            }
            /// <summary>
            /// Ordinal, case-sensitive match against domainName. The argument must not be null,
            /// since Equals is called on it.
            /// </summary>
            public bool isDomain(string svr)
            {
                return (svr.Equals(domainName));
            }
            /// <summary>
            /// Wraps the joined list and the name in tab separators so only a whole entry matches.
            /// With dcServers DC1 and DC2 the haystack is tab DC1 tab DC2 tab, so DC1 matches but
            /// DC does not. Unlike cnvDc2Domain it does not upper-case the name first, so a
            /// lower-case dc1 is not found.
            /// </summary>
            public bool isDC(string svr)
            {
                if (dcServers == null) return (false);
                return (0 <= ("\t" + string.Join("\t",dcServers)+ "\t").IndexOf("\t" + svr + "\t"));
            }
            /// <summary>
            /// True for the domain name itself or any listed server; dbRegAccountPart and
            /// getWin32ClassAccounts use it to treat such names as domain-wide.
            /// </summary>
            public bool isDomainOrDC(string svr)
            {
                return (isDomain(svr) || isDC(svr));
            }
            /// <summary>
            /// Ordinal match with the upper-cased machine name, so only an upper-case name can
            /// match. getManagementObjectSearcher uses it to drop explicit credentials for the
            /// local computer.
            /// </summary>
            public bool isLocal(string svr)
            {
                return (svr.Equals(machineName));
            }
            /// <summary>
            /// Normalises a server name for storage: it upper-cases the name, maps loopback names
            /// to the machine name, then replaces a listed server with the domain name. For example
            /// localhost becomes the machine name, and dc1 becomes DC1 and then the domain name if
            /// DC1 is in dcServers.
            /// </summary>
            public string cnvDc2Domain(string svr)
            {
                svr = cnvLocal2Machine(svr);
                // As in isDC the name is searched with a tab on each side, so only a whole entry
                // maps to the domain name.
                if (dcServers != null && 0 <= ("\t" + string.Join("\t",dcServers)+ "\t").IndexOf("\t" + svr + "\t"))
                {
                    svr = domainName;
                }
                return (svr);
            }
            /// <summary>
            /// Upper-cases first, so LocalHost and localhost both map. Any other name, including an
            /// IPv6 loopback text, comes back only upper-cased.
            /// </summary>
            public string cnvLocal2Machine(string svr)
            {
                svr = svr.ToUpper();
                if ("LOCALHOST".Equals(svr))
                {
                    svr = machineName;
                }
                else if ("127.0.0.1".Equals(svr))
                {
                    svr = machineName;
                }
                return svr;
            }
            /// <summary>
            /// Chooses which server to query for a name: the domain name is replaced by the logon
            /// server, and any other name is returned as is. Outside a domain isDomain is false, so
            /// the name always comes back unchanged.
            /// </summary>
            public string cnvConServer(string svr)
            {
                if (!isDomain(svr))
                {
                    return (svr);
                }
                return (logonServer);
            }
        }

        //*****************************************************
        // ConfigDefine
        //*****************************************************
        private class ConfigDefine
        {
            /// <summary>
            /// Full path from the config, expected as double backslash, server, share and optional
            /// subfolders. enumShares and enumFolders split it on backslashes and read parts 2 and
            /// 3.
            /// </summary>
            public string pathName;
            /// <summary>
            /// Recursion depth for dbRegFolderRcc: 0 stores only the configured folder, a positive
            /// number that many levels below it, and a negative number has no limit.
            /// </summary>
            public int level;
            /// <summary>
            /// Null when the config has no UserID entry for this number; used whenever no admin
            /// user is given on the command line.
            /// </summary>
            public string userID;
            /// <summary>
            /// Paired with userID and also null when its key is absent.
            /// </summary>
            public string Password;
            public ConfigDefine(string _pathName, int _level, string _userID, string _Password)
            {
                pathName = _pathName;
                level = _level;
                userID = _userID;
                Password = _Password;
            }
        }

        //*****************************************************
        // ColConfDefine
        //*****************************************************
        private class ColConfDefine
        {
            /// <summary>
            /// Result of ADFolderUtil.checkFileVal on the CheckVal setting; execDataEnums switches
            /// on it before any store work.
            /// </summary>
            public ADFolderUtil.LisenceStatusEnum lisenceStatus;
            // Empty, not null, when SearchCount is 0, so the steps loop over no entries.
            public ConfigDefine[] configDefs = new ConfigDefine[0];
            /// <summary>
            /// Reads the config of exeName, falling back to the config of ADFolder.exe in the same
            /// folder. SearchCount gives the number N of entries, and for each i from 1 to N the
            /// keys SearchFolder{i}Path, Level, UserID and Password are read; for i = 2 the path
            /// key is SearchFolder2Path. A missing Path or Level, a non-numeric Level or
            /// SearchCount, or an absent CheckVal or SearchCount setting ends in dataEnumException
            /// with the config error code. UserID and Password may be absent and stay null.
            /// </summary>
            public ColConfDefine(string exeName)
            {
                try
                {
                    if (string.IsNullOrEmpty(exeName))
                    {
                        // Only the exact text ADEnums.exe in the path is replaced. If this
                        // assembly has another file name, the path is left unchanged and its own
                        // config is opened.
                        exeName = System.Reflection.Assembly.GetExecutingAssembly().Location.Replace("ADEnums.exe", "ADFolder.exe");
                    }
                    var conf = System.Configuration.ConfigurationManager.OpenExeConfiguration(exeName);
                    lisenceStatus = ADFolderUtil.checkFileVal(conf.AppSettings.Settings["CheckVal"].Value);
                    // Zero or a negative count skips the loop and leaves configDefs empty.
                    int SearchCount = int.Parse(conf.AppSettings.Settings["SearchCount"].Value);
                    for (int i = 1; i <= SearchCount; i++)
                    {
                        string _pathName;
                        _pathName = getProperty(conf, "Path", i);
                        // An entry without a path throws a plain exception, which the catch below
                        // turns into the config error. Entries must therefore be numbered from 1
                        // up to SearchCount with no gaps.
                        if (_pathName == null)
                        {
                            throw new Exception();
                        }
                        string sLevel;
                        sLevel = getProperty(conf, "Level", i);
                        if (sLevel == null)
                        {
                            throw new Exception();
                        }
                        // A non-numeric level throws a FormatException, which ends in the same
                        // config error as a missing one.
                        int _level = Int32.Parse(sLevel);
                        string _userID;
                        string _Password;
                        _userID = getProperty(conf, "UserID", i);
                        _Password = getProperty(conf, "Password", i);
                        var configDef = new ConfigDefine(_pathName, _level, _userID, _Password);
                        // Grows the array by one per entry, so its length always equals the number
                        // of entries read so far.
                        Array.Resize(ref configDefs, i);
                        configDefs[i - 1] = configDef;
                    }
                }
                catch (Exception exp)
                {
                    throw new dataEnumException(Int32.Parse(Properties.Resources.RetCode定義ファイルアクセスエラー), 
                        Properties.Resources.ErrMsg定義ファイルアクセスエラー, exp);
                }
            }
            /// <summary>
            /// Builds the key from the entry number and suffix and returns the setting's value. For
            /// a missing key the indexer returns null, reading Value throws, and the empty catch
            /// leaves the result null.
            /// </summary>
            private string getProperty(System.Configuration.Configuration config, string path, int cnt)
            {
                string propertyValue = null;
                try {
                    propertyValue = config.AppSettings.Settings[string.Format("SearchFolder{0}{1}", cnt, path)].Value;
                } catch 
                {
                }
                return propertyValue;
            }
        }

        //*****************************************************
        // Exception
        //*****************************************************
        [Serializable()]
        public class dataEnumException : Exception
        {
            /// <summary>
            /// Carries the message execDataEnums prints; the three-argument constructor sets it
            /// instead of the base Message.
            /// </summary>
            public string dataEnumMessage;
            /// <summary>
            /// Becomes the process exit code; every throw shown here fills it from Int32.Parse of a
            /// resource string.
            /// </summary>
            public int dataEnumErrorCode;
            /// <summary>
            /// The caught cause; the three-argument constructor does not pass it to the base, so it
            /// is kept only in this field.
            /// </summary>
            public Exception prevException;
            /// <summary>
            /// The standard constructors leave the three fields at their defaults, so execDataEnums
            /// would see code 0 and a null message for them.
            /// </summary>
            public dataEnumException() : base() { }
            public dataEnumException(string message) : base(message) { }
            /// <summary>
            /// Serialization constructor called by the runtime when deserializing; it hands both
            /// arguments to the base.
            /// </summary>
            protected dataEnumException(
             System.Runtime.Serialization.SerializationInfo info,
             System.Runtime.Serialization.StreamingContext context)
                : base(info, context) { }
            public dataEnumException(string message, Exception innerException)
                : base(message, innerException) { }
            /// <summary>
            /// Used by every wrapper in this class. It chains to the parameterless base
            /// constructor, so only the three fields describe the error.
            /// </summary>
            public dataEnumException(int _dataEnumErrorCode, string _dataEnumMessage, Exception _prevException)
            {
                dataEnumErrorCode = _dataEnumErrorCode;
                dataEnumMessage = _dataEnumMessage;
                prevException = _prevException;
            }
        }

        //*****************************************************
        // Define
        //*****************************************************
        private static DomainInfo _DomainInfo = null;
        /// <summary>
        /// Set to true by dbRegFolderRcc when a folder cannot be read and by
        /// getManagementObjectSearcher when a WMI scope cannot be set up.
        /// </summary>
        private static bool bWarning = false;

        //*****************************************************
        // main
        //*****************************************************
        static void Main(String[] args)
        {
            // Optional positional arguments are the config executable, the admin user and the
            // admin password. Any one left out is null, except the password after an admin user:
            // it is then read as one line from standard input, as ADFolder.exe hands it on.
            string exeName = (args.Length < 1) ? null : args[0];
            string adminID = (args.Length < 2) ? null : args[1];
            string adminPassword = (args.Length < 3) ? ((args.Length < 2) ? null : Console.In.ReadLine()) : args[2];
            // The int from execDataEnums, taken from the resource return codes or from a
            // dataEnumException, becomes the process exit code.
            Environment.Exit(execDataEnums(exeName, adminID, adminPassword));
        }

        //*****************************************************
        // execDataEnums
        //*****************************************************
        static int execDataEnums(string exeName, string adminID, string adminPassword)
        {

            // Runs the whole job and turns its outcome into an exit code. A dataEnumException
            // yields its own code and message; otherwise the result is the warning code when any
            // step reported false and the normal code when all reported true. StartDateTime is
            // taken once here and passed to every step that writes rows, so one run's rows carry
            // the same time, formatted by DateTime.ToString in the current culture.
            DateTime StartDateTime = System.DateTime.Now;
            // Combined with &= so that a single false from any step keeps it false.
            bool bSuccess = true;

            try
            {
                // Must come first: the share, folder, account, member and calculation steps all
                // read the static _DomainInfo, and a failure here exits before the store is
                // touched.
                _DomainInfo = new DomainInfo();

                // The config is read before the store is cleared, so a bad config ends the run
                // with the config error code and leaves the previous data in place.
                ColConfDefine configDefs = new ColConfDefine(exeName);
                // Only TRIAL and PERMIT run the job. The other statuses print a message
                // and return their own exit code without touching the store.
                switch (configDefs.lisenceStatus)
                {
                    case ADFolderUtil.LisenceStatusEnum.IREGAL:
                        Console.WriteLine(Properties.Resources.ErrMsg設定異常);
                        return (Int32.Parse(Properties.Resources.RetCode設定異常));
                    case ADFolderUtil.LisenceStatusEnum.EXPIRE:
                        Console.WriteLine(Properties.Resources.ErrMsg試用期限切れ);
                        return (Int32.Parse(Properties.Resources.RetCode試用期限切れ));
                    case ADFolderUtil.LisenceStatusEnum.UNDEF:
                        Console.WriteLine(Properties.Resources.ErrMsg設定未定義);
                        return (Int32.Parse(Properties.Resources.RetCode設定未定義));
                    case ADFolderUtil.LisenceStatusEnum.TRIAL:
                    case ADFolderUtil.LisenceStatusEnum.PERMIT:
                        Console.WriteLine("*** DropStore処理");
                        // Drops and recreates all tables, so the later steps start on empty
                        // tables; a failure throws and the run ends here.
                        bSuccess &= dataStoreClear();

                        Console.WriteLine("*** Shares処理");
                        // Tab-separated list of share roots already handled, so several entries
                        // below the same share read that share's ACL once.
                        string excludeShare = "";
                        foreach (ConfigDefine conf in configDefs.configDefs)
                        {
                            // Cuts the path to its first two parts and upper-cases it, so
                            // \\srv\data\sub becomes \\SRV\DATA. A path that does not match the
                            // pattern is kept whole and only upper-cased.
                            string shares = System.Text.RegularExpressions.Regex.Replace(conf.pathName, @"(?<SHARE>\\\\[^\\]+\\[^\\]+)\\*.*", "${SHARE}").ToUpper();
                            // Tab delimiters on both sides make this a whole-entry match, as in
                            // DomainInfo.isDC. The first entry always passes because the list
                            // starts empty.
                            if (0 > ("\t" + excludeShare + "\t").IndexOf("\t" + shares + "\t"))
                            {
                                // The first entry for a share decides the credentials and the
                                // exact path text used for that share.
                                bSuccess &= enumShares(conf, StartDateTime, adminID, adminPassword);
                                excludeShare = excludeShare + "\t" + shares;
                            }
                        }

                        Console.WriteLine("*** Folders処理");
                        excludeShare = "";
                        // Every entry is handled without de-duplication, since each names its own
                        // folder and depth.
                        foreach (ConfigDefine conf in configDefs.configDefs)
                        {
                            bSuccess &= enumFolders(conf, StartDateTime, adminID, adminPassword);
                        }

                        Console.WriteLine("*** Accounts処理");
                        // From here on, the list holds account sources (the own domain and server
                        // or domain names) rather than shares.
                        excludeShare = "";
                        // Credentials of the first entry that triggered an account enumeration;
                        // they are handed on to enumMembers.
                        string userID = null;
                        string password = null;
                        foreach (ConfigDefine conf in configDefs.configDefs)
                        {
                            // Runs at most once, on the first entry, since afterwards the list is
                            // non-empty. Inside a domain the own domain is therefore enumerated
                            // first, with that entry's credentials, even when no configured path
                            // lies on a domain server.
                            if (string.IsNullOrEmpty(excludeShare) && _DomainInfo.domainName != null)
                            {
                                string ownDomain = _DomainInfo.domainName;
                                bSuccess &= enumAccounts(conf, ownDomain, StartDateTime, adminID, adminPassword);
                                excludeShare = excludeShare + "\t" + ownDomain;
                                userID = conf.userID;
                                password = conf.Password;
                            }
                            // Takes the text between the leading double backslash and the next
                            // backslash, so \\fs1\data gives fs1.
                            string server = System.Text.RegularExpressions.Regex.Replace(conf.pathName, @"\\\\(?<SERVER>[^\\]+)\\.*", "${SERVER}");
                            // Upper-cases the name and maps loopback names and domain servers. A
                            // path on a listed server thus folds into the domain already done,
                            // while a member server such as FS1 stays a separate source of local
                            // accounts.
                            string accountDomain = _DomainInfo.cnvDc2Domain(server);
                            if (0 > ("\t" + excludeShare + "\t").IndexOf("\t" + accountDomain + "\t"))
                            {
                                bSuccess &= enumAccounts(conf, accountDomain, StartDateTime, adminID, adminPassword);
                                excludeShare = excludeShare + "\t" + accountDomain;
                                // Outside a domain the block above never runs, so the first server
                                // enumerated supplies the credentials instead.
                                if (userID == null)
                                {
                                    userID = conf.userID;
                                    password = conf.Password;
                                }
                            }
                        }

                        Console.WriteLine("*** Members処理");
                        // Runs after all accounts are stored, because it reads the Accounts table
                        // to decide which memberships to query.
                        bSuccess &= enumMembers(userID,password,StartDateTime, adminID, adminPassword);

                        Console.WriteLine("*** Calcs処理");
                        // Runs last, since its queries work on rows written by all previous steps.
                        bSuccess &= execCalcTables(StartDateTime);

                        break;
                    // Any other status value ends the run with its own resource code and message.
                    default:
                        Console.WriteLine(Properties.Resources.ErrMsg想定外異常);
                        return (Int32.Parse(Properties.Resources.RetCode想定外異常));
                }
            }
            catch (dataEnumException exp)
            {
                // Only dataEnumException is caught. Each step shown wraps its failures in it, so
                // the printed text is the resource message of the failing step.
                Console.WriteLine(exp.dataEnumMessage);
                return (exp.dataEnumErrorCode);
            }
            // Reached only after the switch's break; the early returns above skip it.
            if (!bSuccess)
            {
                return (Int32.Parse(Properties.Resources.RetCode警告));
            }
            return (Int32.Parse(Properties.Resources.RetCode正常));
        }


        //*****************************************************
        // dataStoreClear
        //*****************************************************
        static bool dataStoreClear()
        {
            // Resets the store: each of the twelve table types is dropped and created again
            // through dbExecInitDDL, inside one transaction and in the order listed. Any failure
            // rolls back the transaction and is rethrown, then wrapped with the store access code.
            // Returns true when it completes.
            System.Data.Common.DbProviderFactory dbf;

            try
            {
                // The provider name and connection string come from ADFolderStore, so every step
                // works on the same store.
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        DbCommand dbcmdDDL = dbConn.CreateCommand();
                        // One command serves all twelve tables; dbExecInitDDL only replaces its
                        // text.
                        dbcmdDDL.Transaction = dbTran;
                        try
                        {
                            dbExecInitDDL(dbcmdDDL, typeof(AccountsStore));
                            dbExecInitDDL(dbcmdDDL, typeof(MembersStore));
                            dbExecInitDDL(dbcmdDDL, typeof(BelongsStore));
                            dbExecInitDDL(dbcmdDDL, typeof(SharesStore));
                            dbExecInitDDL(dbcmdDDL, typeof(ShareAclStore));
                            dbExecInitDDL(dbcmdDDL, typeof(FoldersStore));
                            dbExecInitDDL(dbcmdDDL, typeof(FolderAclStore));
                            dbExecInitDDL(dbcmdDDL, typeof(MergeAclStore));
                            dbExecInitDDL(dbcmdDDL, typeof(MergeBelongAclStore));
                            dbExecInitDDL(dbcmdDDL, typeof(ShareComplexAclStore));
                            dbExecInitDDL(dbcmdDDL, typeof(FolderComplexAclStore));
                            dbExecInitDDL(dbcmdDDL, typeof(MergeComplexAclStore));
                            // Commit comes after the last create, so a failure on any table rolls
                            // back the whole reset.
                            dbTran.Commit();
                        }
                        catch
                        {
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbcmdDDL.Dispose();
                            dbcmdDDL = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgStoreアクセスエラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // dbExecInitDDL
        //*****************************************************
        static void dbExecInitDDL(DbCommand dbcmdDDL, Type TableStore)
        {
            // Looks up the public methods DropScript and CreateScript on the given store type and
            // invokes them statically with an empty server name and zero. The returned SQL becomes
            // the command text. A type without either method makes GetMethod return null and
            // Invoke throw, which dataStoreClear wraps. The drop runs first and a DbException from
            // it is ignored, so the create still runs; any failure of the create propagates.
            string sServerName = "";
            int iParamcount = 0;
            object[] oScriptArgs;
            MethodInfo mDropScript;
            string sDDL;

            // The same two arguments are passed to both script methods.
            oScriptArgs = new object[] {sServerName, iParamcount};
            mDropScript = TableStore.GetMethod("DropScript");
            sDDL = (string)mDropScript.Invoke(null, oScriptArgs);
            dbcmdDDL.CommandText = sDDL;
            try
            {
                // Only a DbException from the drop is ignored; other exception types still
                // propagate.
                dbcmdDDL.ExecuteNonQuery();
            }
            catch (DbException) {}

            MethodInfo mCreateScript = TableStore.GetMethod("CreateScript");
            sDDL = (string)mCreateScript.Invoke(null, oScriptArgs);
            dbcmdDDL.CommandText = sDDL;
            dbcmdDDL.ExecuteNonQuery();
        }

        //*****************************************************
        // enumShares
        //*****************************************************
        static bool enumShares(ConfigDefine conf, System.DateTime startDate, string adminID, string adminPassword)
        {
            // Stores one share and its ACL for a config entry in its own transaction. The path is
            // split on backslashes, so \\srv\data\sub gives empty, empty, srv, data, sub, with
            // parts 2 and 3 as server and share; a path with fewer parts throws. Admin credentials
            // from the command line win over the entry's own. A DataException maps to the store
            // access code and any other exception to the share error code, both with the share
            // message.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        // Each store supplies its insert SQL and parameter count;
                        // getParamdDbCommand binds the commands to this transaction.
                        SharesStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdSharesIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        ShareAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdShareAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        // //////////////////////////////////////////////////
                        // share情報
                        string pathName = conf.pathName;
                        string[] pathNames = pathName.Split(@"\".ToCharArray());
                        string defServer = _DomainInfo.cnvLocal2Machine(pathNames[2]);
                        string shareName = pathNames[3];
                        try
                        {
                            dbRegShare(dbcmdSharesIns, dbcmdShareAclIns, defServer, shareName, 
                                        adminID==null ? conf.userID : adminID, 
                                        adminPassword==null ? conf.Password : adminPassword,
                                        startDate);
                            // Committed per entry, so entries handled before a later failure stay
                            // in the store even though the run then ends.
                            dbTran.Commit();
                        }
                        catch
                        {
                            // Prints both the raw server text and its normalised form before
                            // rolling back, then rethrows for the outer wrapping.
                            Console.WriteLine("!!! Share:{0} {1} {2}", pathNames[2], defServer, shareName);
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbcmdSharesIns.Dispose();
                            dbcmdSharesIns = null;
                            dbcmdShareAclIns.Dispose();
                            dbcmdShareAclIns = null;
                        }
                    }
                }
            }
            catch (DataException exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsg共有権限取得エラー, exp);
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCode共有権限取得エラー),
                    Properties.Resources.ErrMsg共有権限取得エラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // enumFolders
        //*****************************************************
        static bool enumFolders(ConfigDefine conf, System.DateTime startDate, string adminID, string adminPassword)
        {
            // Stores the configured folder and, as conf.level allows, its subfolders with their
            // access rules, in one transaction per entry. defServer is the normalised server used
            // as key, while logicalPath is the original path with only its server part upper-cased
            // and is used for file system access. For \\localhost\data\sub, defServer is the
            // machine name, shareName data, folderName sub and logicalPath \\LOCALHOST\data\sub.
            // Error handling matches enumShares, with the folder codes.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        FoldersStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdFoldersIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        FolderAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdFolderAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        // //////////////////////////////////////////////////
                        // Folder情報
                        string pathName = conf.pathName;
                        string[] pathNames = pathName.Split(@"\".ToCharArray());
                        string defServer = _DomainInfo.cnvLocal2Machine(pathNames[2]);
                        string shareName = pathNames[3];
                        // The last part of the path; a trailing backslash makes it empty.
                        string folderName = pathNames[pathNames.Length - 1];
                        // Only the server part is upper-cased; share and folder names keep their
                        // case.
                        pathNames[2] = pathNames[2].ToUpper();
                        string logicalPath = String.Join(@"\",pathNames);
                        try
                        {
                            // The root is stored with an empty parent path; dbRegFolderRcc passes
                            // each folder's path as its children's parent.
                            dbRegFolderRcc(dbcmdFoldersIns, dbcmdFolderAclIns,
                                        defServer, shareName, logicalPath, "", folderName, conf.level, 
                                        adminID==null ? conf.userID : adminID, 
                                        adminPassword==null ? conf.Password : adminPassword,
                                        startDate);
                            dbTran.Commit();
                        }
                        catch
                        {
                            Console.WriteLine("!!! Folder:{0} {1} {2}" , pathNames[2], defServer, logicalPath);
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbcmdFoldersIns.Dispose();
                            dbcmdFoldersIns = null;
                            dbcmdFolderAclIns.Dispose();
                            dbcmdFolderAclIns = null;
                        }
                    }
                }
            }
            catch (DataException exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgフォルダ権限取得エラー, exp);
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeフォルダ権限取得エラー),
                    Properties.Resources.ErrMsgフォルダ権限取得エラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // enumAccounts
        //*****************************************************
        static bool enumAccounts(ConfigDefine conf, string accountDomain, System.DateTime startDate, string adminID, string adminPassword)
        {
            // Enumerates one domain's or server's accounts into the Accounts table in its own
            // transaction, through dbRegAccounts. execDataEnums calls it once per distinct source.
            // Command-line admin credentials take precedence, and dbRegAccounts hands the
            // credentials only to the WMI query. A failure prints the source, rolls back, and is
            // wrapped with the account codes.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;


            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        AccountsStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdAccountsIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        // //////////////////////////////////////////////////
                        // Accounts情報
                        try
                        {
                            dbRegAccounts(dbcmdAccountsIns, accountDomain, 
                                        adminID==null ? conf.userID : adminID, 
                                        adminPassword==null ? conf.Password : adminPassword,
                                        startDate);
                            dbTran.Commit();
                        }
                        catch
                        {
                            Console.WriteLine("!!! Account:{0}", accountDomain);
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbcmdAccountsIns.Dispose();
                            dbcmdAccountsIns = null;
                        }
                    }
                }
            }
            catch (DataException exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgアカウント取得エラー, exp);
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeアカウント取得エラー),
                    Properties.Resources.ErrMsgアカウント取得エラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // enumMembers
        //*****************************************************
        static bool enumMembers(string userID, string password, System.DateTime startDate, string adminID, string adminPassword)
        {
            // Fills the Members table from the accounts already stored, with all inserts in one
            // transaction. Accounts of the own domain are only collected by SID and resolved in
            // one directory query at the end. Every other account is asked for its groups, local
            // groups, group members and local group members at the server chosen by cnvConServer.
            DbProviderFactory dbf;
            ArrayList colParentSIDs;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        colParentSIDs = new ArrayList();
                        MembersStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdMembersIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        AccountsStore.SelectSimpleScript(out Script, out ParamCount);
                        DbCommand dbcmdAccountsSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        DbDataReader dbdr = null;
                        string AccountDomain;
                        string ConServer;
                        string AccountExp;
                        string AccountSID;

                        try
                        {
                            Console.WriteLine(" ** UserGroup処理");
                            dbdr = dbcmdAccountsSel.ExecuteReader();
                            while (dbdr.Read())
                            {
                                AccountDomain = dbdr["AccountDomain"].ToString();
                                // Own-domain rows take the other branch, so the name here is a
                                // server or another domain and is queried as it is.
                                ConServer = _DomainInfo.cnvConServer(AccountDomain);
                                AccountExp = dbdr["AccountExp"].ToString();
                                AccountSID = dbdr["AccountSID"].ToString();
                                // Ordinal comparison; outside a domain domainName is null, no row
                                // matches, and every row takes the per-account branch.
                                if (AccountDomain.Equals(_DomainInfo.domainName))
                                {
                                    colParentSIDs.Add(AccountSID);
                                }
                                else
                                {
                                    // Each of the four lists holds string arrays in the layout
                                    // dbRegMembers expects, and all are stored under the row's
                                    // AccountDomain.
                                    dbRegMembers(dbcmdMembersIns, AccountDomain, NativeMethods._NetUserGetGroups(ConServer, AccountExp, AccountSID), startDate);
                                    dbRegMembers(dbcmdMembersIns, AccountDomain, NativeMethods._NetUserGetLocalGroups(ConServer, AccountExp, AccountSID), startDate);
                                    dbRegMembers(dbcmdMembersIns, AccountDomain, NativeMethods._NetGroupGetUsers(ConServer, AccountExp, AccountSID), startDate);
                                    dbRegMembers(dbcmdMembersIns, AccountDomain, NativeMethods._NetLocalGroupGetMembers(ConServer, AccountExp, AccountSID), startDate);
                                }
                            }
                            dbdr.Close();

                            // Skipped outside a domain, where no SIDs were collected.
                            if (_DomainInfo.domainName != null)
                            {
                                string DomainDn;
                                // Prefers an LDAP-style base built from the DNS name, so a.b
                                // becomes dc=a,dc=b; without a DNS name the plain domain name is
                                // passed as is.
                                DomainDn = (_DomainInfo.DnsDomainName == null ? 
                                                _DomainInfo.domainName : "dc=" + _DomainInfo.DnsDomainName.Replace(".",",dc="));
                                Console.WriteLine(" ** DomainGroupMember処理");
                                // The collected own-domain SIDs are resolved in one call against
                                // the logon server, and the rows are stored under the domain name.
                                dbRegMembers(dbcmdMembersIns, _DomainInfo.domainName, 
                                                                NativeMethods._GetDomainGroupMembers(_DomainInfo.logonServer, DomainDn, 
                                                                    colParentSIDs), startDate);
                            }
                            dbTran.Commit();
                        }
                        catch
                        {
                            Console.WriteLine("!!! Members:");
                            // The reader may still be open when the failure came from inside the
                            // loop, so it is closed before the rollback.
                            if (dbdr != null && !dbdr.IsClosed)
                            {
                                dbdr.Close();
                            }
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbdr.Dispose();
                            dbdr = null;
                            dbcmdMembersIns.Dispose();
                            dbcmdMembersIns = null;
                        }
                    }
                }
            }
            catch (DataException exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgメンバ取得エラー, exp);
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeメンバ取得エラー),
                    Properties.Resources.ErrMsgメンバ取得エラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // execCalcTables
        //*****************************************************
        static bool execCalcTables(System.DateTime startDate)
        {
            // Runs the five derived-table steps in a fixed order: account fix-up, membership
            // fix-up, group closure, share and folder mask merge, then per-account complex masks.
            // Each step uses its own connection and transaction, so a later failure leaves earlier
            // steps committed. Each step throws dataEnumException on failure, and the method
            // returns true once all five finish.
            Console.WriteLine(" ** Accounts補正");
            subCalcAccounts(startDate);

            Console.WriteLine(" ** Members補正");
            subCalcMembers(startDate);

            Console.WriteLine(" ** Belongs処理");
            subCalcBelongs(startDate);

            Console.WriteLine(" ** Merge処理");
            subCalcMergeAcl(startDate);

            Console.WriteLine(" ** Complex処理");
            subCalcComplexAcl(startDate);

            return (true);
        }

        //*****************************************************
        // subCalcAccounts
        //*****************************************************
        static bool subCalcAccounts(System.DateTime startDate)
        {
            // Resolves the rows returned by AccountsStore's unknown-account query and adds them as
            // accounts of type UnKnown. For each SID it first asks the server that cnvConServer
            // gives for AccountExp, falling back to the server for AccountDomain when no name
            // comes back. When both find the same name and SID type, the domain's server is
            // preferred. The chosen server, folded by cnvDc2Domain, becomes the stored domain. A
            // SID neither lookup resolves is skipped. Inserts run in the same transaction while
            // the reader is still open.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        AccountsStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdAccountsIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        AccountsStore.SelectUnKnownScript(out Script, out ParamCount);
                        DbCommand dbcmdUnkAccountsSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        DbDataReader dbdr = null;
                        try
                        {
                            dbdr = dbcmdUnkAccountsSel.ExecuteReader();
                            while (dbdr.Read())
                            {
                                string AccountDomain = dbdr["AccountDomain"].ToString();
                                string AccountExp = dbdr["AccountExp"].ToString();
                                string AccountSID = dbdr["AccountSID"].ToString();
                                string SidType;
                                string ConServer = _DomainInfo.cnvConServer(AccountExp);
                                string AccountName = NativeMethods._LookupAccountSid(ConServer, AccountSID, out SidType);
                                if (AccountName == null)
                                {
                                    ConServer = _DomainInfo.cnvConServer(AccountDomain);
                                    AccountName = NativeMethods._LookupAccountSid(ConServer, AccountSID, out SidType);
                                }
                                else
                                {
                                    string DomainConServer = _DomainInfo.cnvConServer(AccountDomain);
                                    string DomainSidType;
                                    string DomainAccountName = NativeMethods._LookupAccountSid(DomainConServer, AccountSID, out DomainSidType);
                                    // Example: an account found as X with type T at FS1 and also
                                    // as X, T at the domain's server is stored under cnvDc2Domain
                                    // of that server, which is the domain name when the server is
                                    // listed. If the answers differ, it is stored under FS1.
                                    if (AccountName.Equals(DomainAccountName) && SidType.Equals(DomainSidType))
                                    {
                                        ConServer = DomainConServer;
                                    }
                                }
                                if (AccountName != null)
                                {
                                    string LookupDomain;
                                    LookupDomain = _DomainInfo.cnvDc2Domain(ConServer);
                                    // A row whose AccountExp equals the domain name itself is not
                                    // added.
                                    if (!_DomainInfo.isDomain(AccountExp))
                                    {
                                        ArrayList colAccountsInfo = new ArrayList();
                                        // AccountExp and SID come first, the resolved name third
                                        // and the fixed type UnKnown fourth. dbRegAccountPart
                                        // binds the first nine elements after the domain and kind.
                                        colAccountsInfo.Add(new String[]{AccountExp, AccountSID, AccountName, "UnKnown", "", "", null, null, null, System.DateTime.Now.ToString()});
                                        dbRegAccountPart(dbcmdAccountsIns, LookupDomain, colAccountsInfo, startDate);
                                    }
                                }
                            }
                            dbdr.Close();
                            dbTran.Commit();
                        }
                        catch
                        {
                            if (dbdr != null && !dbdr.IsClosed)
                            {
                                dbdr.Close();
                            }
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbdr.Dispose();
                            dbdr = null;
                            dbcmdUnkAccountsSel.Dispose();
                            dbcmdUnkAccountsSel = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgStoreアクセスエラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // subCalcMembers
        //*****************************************************
        static bool subCalcMembers(System.DateTime startDate)
        {
            // Runs a single insert-select from MembersStore.InsertEveryScript with one bound
            // value, the domain name. Outside a domain a fixed placeholder string is bound instead
            // of null, so the parameter always holds a string.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        MembersStore.InsertEveryScript(out Script, out ParamCount);
                        DbCommand dbcmdMembersEveryIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        try
                        {
                            dbcmdMembersEveryIns.Parameters[0].Value = (_DomainInfo.domainName == null ? "  __dummy__  " : _DomainInfo.domainName);
                            dbcmdMembersEveryIns.ExecuteNonQuery();
                            dbTran.Commit();
                        }
                        catch
                        {
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbcmdMembersEveryIns.Dispose();
                            dbcmdMembersEveryIns = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgStoreアクセスエラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // subCalcBelongs
        //*****************************************************
        static bool subCalcBelongs(System.DateTime startDate)
        {
            // Builds the Belongs table in two phases in one transaction. One insert from
            // BelongsStore.InsertScript is followed by InsertRccScript, repeated until a pass adds
            // no rows. For example, a first insert of 10 rows and passes adding 4, 1 and 0 rows
            // stop after the third pass with DataCnt at 15. The loop relies on the repeated script
            // eventually inserting zero rows; a script that kept finding rows would never stop.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;
            long DataCnt;
            long AddCnt;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        DataCnt = 0;
                        BelongsStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdBelongsIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        BelongsStore.InsertRccScript(out Script, out ParamCount);
                        DbCommand dbcmdBelongsRccIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        try
                        {
                            DataCnt += dbcmdBelongsIns.ExecuteNonQuery();
                            do
                            {
                                AddCnt = dbcmdBelongsRccIns.ExecuteNonQuery();
                                DataCnt += AddCnt;
                            } while (0 != AddCnt);

                            dbTran.Commit();
                        }
                        catch
                        {
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbcmdBelongsIns.Dispose();
                            dbcmdBelongsIns = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgStoreアクセスエラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // subCalcMergeAcl
        //*****************************************************
        static bool subCalcMergeAcl(System.DateTime startDate)
        {
            // Combines share and folder ACL rows into merged masks in two transactions on one
            // connection. The first fills MergeAcl. The second fills MergeBelongAcl, whose rows
            // also carry share-side and folder-side group columns. For each selected row maskmerge
            // combines the two masks by their types, and only non-zero results are inserted. The
            // first transaction commits before the second starts, so a failure in the second keeps
            // the first.
            DbProviderFactory dbf;
            long DataCnt;
            int ParamSeq;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();

                    DataCnt = 0;
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        MergeAclStore.SelectBaseScript(out Script, out ParamCount);
                        DbCommand dbcmdMergeAclCursSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        MergeAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdMergeAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        DbDataReader dbdrMergeAcl = null;
                        try
                        {
                            dbdrMergeAcl = dbcmdMergeAclCursSel.ExecuteReader();
                            while (dbdrMergeAcl.Read())
                            {
                                // Example: share type 0 mask 7 with folder type 0 mask 5 gives 5;
                                // share type 1 mask 2 with folder type 0 mask 7 gives 5; two type
                                // 1 rows give 0 and nothing is written.
                                long iComplexMask = maskmerge(dbdrMergeAcl["ShareType"].ToString(), dbdrMergeAcl["ShareMask"].ToString(), dbdrMergeAcl["FolderType"].ToString(), dbdrMergeAcl["FolderMask"].ToString());
                                if (0 != iComplexMask)
                                {
                                    ParamSeq = 0;
                                    // Parameters are bound by position, so this order must match
                                    // the placeholders of MergeAclStore's insert script.
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = dbdrMergeAcl["ShareServer"].ToString();
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = dbdrMergeAcl["ShareName"].ToString();
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = dbdrMergeAcl["FolderPath"].ToString();
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = dbdrMergeAcl["AccountExp"].ToString();
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = dbdrMergeAcl["AccountSID"].ToString();
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = "0";
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = iComplexMask.ToString();
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = "0";
                                    dbcmdMergeAclIns.Parameters[ParamSeq++].Value = startDate.ToString();
                                    DataCnt += dbcmdMergeAclIns.ExecuteNonQuery();
                                }
                            }
                            dbdrMergeAcl.Close();
                            dbTran.Commit();
                        }
                        catch
                        {
                            if (dbdrMergeAcl != null && !dbdrMergeAcl.IsClosed)
                            {
                                dbdrMergeAcl.Close();
                            }
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbdrMergeAcl.Dispose();
                            dbdrMergeAcl = null;
                            dbcmdMergeAclCursSel.Dispose();
                            dbcmdMergeAclCursSel = null;
                        }
                    }

                    // Second transaction on the same connection, opened only after the first has
                    // committed, since a failure there rethrows out of this block.
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        MergeBelongAclStore.SelectBaseScript(out Script, out ParamCount);
                        DbCommand dbcmdMergeBelongAclCursSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        MergeBelongAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdMergeBelongAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        DbDataReader dbdrMergeBelongAcl = null;
                        try
                        {
                            dbdrMergeBelongAcl = dbcmdMergeBelongAclCursSel.ExecuteReader();
                            while (dbdrMergeBelongAcl.Read())
                            {
                                long iComplexMask = maskmerge(dbdrMergeBelongAcl["ShareType"].ToString(), dbdrMergeBelongAcl["ShareMask"].ToString(), dbdrMergeBelongAcl["FolderType"].ToString(), dbdrMergeBelongAcl["FolderMask"].ToString());
                                if (0 != iComplexMask)
                                {
                                    ParamSeq = 0;
                                    // Sixteen values in the order of MergeBelongAclStore's insert
                                    // script: location, account, share-side group, folder-side
                                    // group, then the fixed and computed fields.
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["ShareServer"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["ShareName"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["FolderPath"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["AccountDomain"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["AccountExp"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["AccountSID"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["SGroupDomain"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["SGroupExp"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["SGroupSID"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["FGroupDomain"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["FGroupExp"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = dbdrMergeBelongAcl["FGroupSID"].ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = "0";
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = iComplexMask.ToString();
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = "0";
                                    dbcmdMergeBelongAclIns.Parameters[ParamSeq++].Value = startDate.ToString();
                                    DataCnt += dbcmdMergeBelongAclIns.ExecuteNonQuery();
                                }
                            }
                            dbdrMergeBelongAcl.Close();
                            dbTran.Commit();
                        }
                        catch
                        {
                            if (dbdrMergeBelongAcl != null && !dbdrMergeBelongAcl.IsClosed)
                            {
                                dbdrMergeBelongAcl.Close();
                            }
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbdrMergeBelongAcl.Dispose();
                            dbdrMergeBelongAcl = null;
                            dbcmdMergeBelongAclCursSel.Dispose();
                            dbcmdMergeBelongAclCursSel = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgStoreアクセスエラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // subCalcComplexAcl
        //*****************************************************
        static bool subCalcComplexAcl(System.DateTime startDate)
        {
            // For every stored account it runs three grouped reductions in one transaction. Share
            // ACL rows are grouped by server and share, folder ACL rows by server, share and path,
            // and merged rows the same way. Each inner select takes the account's domain, name and
            // SID as its three parameters. A group is recognised only by comparing each row's key
            // with the previous row, so each select must return rows sorted by that key. A key
            // that reappears after another key is written again.
            DbProviderFactory dbf;
            string Script = null;
            int ParamCount = 0;

            try
            {
                dbf = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                using (DbConnection dbConn = dbf.CreateConnection())
                {
                    dbConn.ConnectionString = ADFolderStore.ConnectionString;
                    dbConn.Open();
                    using (DbTransaction dbTran = dbConn.BeginTransaction())
                    {
                        // The outer loop reads every account from the plain accounts select, and
                        // each account gets its own three reductions.
                        AccountsStore.SelectSimpleScript(out Script, out ParamCount);
                        DbCommand dbcmdAccountsCursSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        // //////////////////////////////
                        ShareComplexAclStore.SelectBaseScript(out Script, out ParamCount);
                        DbCommand dbcmdShareComplexAclCursSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        ShareComplexAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdShareComplexAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);


                        FolderComplexAclStore.SelectBaseScript(out Script, out ParamCount);
                        DbCommand dbcmdFolderComplexAclCursSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        FolderComplexAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdFolderComplexAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);


                        MergeComplexAclStore.SelectBaseScript(out Script, out ParamCount);
                        DbCommand dbcmdMergeComplexAclCursSel = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        MergeComplexAclStore.InsertScript(out Script, out ParamCount);
                        DbCommand dbcmdMergeComplexAclIns = getParamdDbCommand(dbConn, dbTran, Script, ParamCount);

                        // //////////////////////////////

                        DbDataReader dbdrAccounts = null;
                        DbDataReader dbdrComplexAcl = null;
                        // Running key and mask of the group being collected, reset before each
                        // inner reader.
                        string sShareServer = "";
                        string sShareName = "";
                        string sFolderPath = "";
                        long iComplexMask = 0;
                        try
                        {
                            dbdrAccounts = dbcmdAccountsCursSel.ExecuteReader();
                            while (dbdrAccounts.Read())
                            {
                                dbcmdShareComplexAclCursSel.Parameters[0].Value = dbdrAccounts["AccountDomain"].ToString();
                                dbcmdShareComplexAclCursSel.Parameters[1].Value = dbdrAccounts["AccountExp"].ToString();
                                dbcmdShareComplexAclCursSel.Parameters[2].Value = dbdrAccounts["AccountSID"].ToString();
                                sShareServer = "";
                                sShareName = "";
                                iComplexMask = 0;
                                dbdrComplexAcl = dbcmdShareComplexAclCursSel.ExecuteReader();
                                while (dbdrComplexAcl.Read())
                                {
                                    // Example: rows S1/A allow 6, S1/A deny 2, S1/B allow 1. The
                                    // first row opens S1/A with 6. The second clears bit 2,
                                    // leaving 4. The third writes S1/A with 4 and opens S1/B with
                                    // 1. The check after the loop writes S1/B with 1.
                                    if (!sShareServer.Equals(dbdrComplexAcl["ShareServer"].ToString()) ||
                                        !sShareName.Equals(dbdrComplexAcl["ShareName"].ToString()))
                                    {
                                        // An empty sShareServer marks that no group is open yet.
                                        // The first row therefore starts a group without writing
                                        // anything.
                                        if (!"".Equals(sShareServer))
                                        {
                                            dbRegShareComplex(dbcmdShareComplexAclIns,
                                                                sShareServer, sShareName,
                                                                dbdrAccounts["AccountDomain"].ToString(), dbdrAccounts["AccountExp"].ToString(), dbdrAccounts["AccountSID"].ToString(),
                                                                iComplexMask, startDate);
                                        }
                                        // A new group starts from zero, so no bits carry over from
                                        // the previous key or account.
                                        iComplexMask = complexadd(0,
                                                                dbdrComplexAcl["AceType"].ToString(),
                                                                dbdrComplexAcl["AccessMask"].ToString(),
                                                                dbdrComplexAcl["AceFlags"].ToString());
                                        sShareServer = dbdrComplexAcl["ShareServer"].ToString();
                                        sShareName = dbdrComplexAcl["ShareName"].ToString();
                                    }
                                    else
                                    {
                                        // 現在のAccess Maskを追加する
                                        iComplexMask = complexadd(iComplexMask,
                                                                dbdrComplexAcl["AceType"].ToString(),
                                                                dbdrComplexAcl["AccessMask"].ToString(),
                                                                dbdrComplexAcl["AceFlags"].ToString());
                                    }
                                }
                                // Flushes the last open group; with no rows the mask is still 0
                                // and nothing is written. A group closed mid-loop is written
                                // whatever its mask, while this last one is written only when
                                // non-zero.
                                if (0 != iComplexMask)
                                {
                                    dbRegShareComplex(dbcmdShareComplexAclIns,
                                                        sShareServer, sShareName,
                                                        dbdrAccounts["AccountDomain"].ToString(), dbdrAccounts["AccountExp"].ToString(), dbdrAccounts["AccountSID"].ToString(),
                                                        iComplexMask, startDate);
                                }
                                // Closed before the next ExecuteReader reuses the same variable.
                                dbdrComplexAcl.Close();

                                // Folder rows follow the same scheme, with the folder path added
                                // to the key.
                                dbcmdFolderComplexAclCursSel.Parameters[0].Value = dbdrAccounts["AccountDomain"].ToString();
                                dbcmdFolderComplexAclCursSel.Parameters[1].Value = dbdrAccounts["AccountExp"].ToString();
                                dbcmdFolderComplexAclCursSel.Parameters[2].Value = dbdrAccounts["AccountSID"].ToString();
                                sShareServer = "";
                                sShareName = "";
                                sFolderPath = "";
                                iComplexMask = 0;
                                dbdrComplexAcl = dbcmdFolderComplexAclCursSel.ExecuteReader();
                                while (dbdrComplexAcl.Read())
                                {
                                    if (!sShareServer.Equals(dbdrComplexAcl["ShareServer"].ToString()) ||
                                        !sShareName.Equals(dbdrComplexAcl["ShareName"].ToString()) ||
                                        !sFolderPath.Equals(dbdrComplexAcl["FolderPath"].ToString()))
                                    {
                                        if (!"".Equals(sShareServer))
                                        {
                                            dbRegFolderComplex(dbcmdFolderComplexAclIns,
                                                                sShareServer, sShareName, sFolderPath,
                                                                dbdrAccounts["AccountDomain"].ToString(), dbdrAccounts["AccountExp"].ToString(), dbdrAccounts["AccountSID"].ToString(),
                                                                iComplexMask, startDate);
                                        }
                                        iComplexMask = complexadd(0,
                                                                dbdrComplexAcl["AceType"].ToString(),
                                                                dbdrComplexAcl["AccessMask"].ToString(),
                                                                dbdrComplexAcl["AceFlags"].ToString());
                                        sShareServer = dbdrComplexAcl["ShareServer"].ToString();
                                        sShareName = dbdrComplexAcl["ShareName"].ToString();
                                        sFolderPath = dbdrComplexAcl["FolderPath"].ToString();
                                    }
                                    else
                                    {
                                        // 現在のAccess Maskを追加する
                                        iComplexMask = complexadd(iComplexMask,
                                                                dbdrComplexAcl["AceType"].ToString(),
                                                                dbdrComplexAcl["AccessMask"].ToString(),
                                                                dbdrComplexAcl["AceFlags"].ToString());
                                    }
                                }
                                if (0 != iComplexMask)
                                {
                                    dbRegFolderComplex(dbcmdFolderComplexAclIns,
                                                        sShareServer, sShareName, sFolderPath,
                                                        dbdrAccounts["AccountDomain"].ToString(), dbdrAccounts["AccountExp"].ToString(), dbdrAccounts["AccountSID"].ToString(),
                                                        iComplexMask, startDate);
                               }
                                dbdrComplexAcl.Close();

                                // Merged rows carry precomputed share and folder masks, and
                                // complexmerge intersects them instead of applying ACE types.
                                dbcmdMergeComplexAclCursSel.Parameters[0].Value = dbdrAccounts["AccountDomain"].ToString();
                                dbcmdMergeComplexAclCursSel.Parameters[1].Value = dbdrAccounts["AccountExp"].ToString();
                                dbcmdMergeComplexAclCursSel.Parameters[2].Value = dbdrAccounts["AccountSID"].ToString();
                                sShareServer = "";
                                sShareName = "";
                                sFolderPath = "";
                                iComplexMask = 0;
                                dbdrComplexAcl = dbcmdMergeComplexAclCursSel.ExecuteReader();
                                while (dbdrComplexAcl.Read())
                                {
                                    if (!sShareServer.Equals(dbdrComplexAcl["ShareServer"].ToString()) ||
                                        !sShareName.Equals(dbdrComplexAcl["ShareName"].ToString()) ||
                                        !sFolderPath.Equals(dbdrComplexAcl["FolderPath"].ToString()))
                                    {
                                        if (!"".Equals(sShareServer))
                                        {
                                            dbRegMergeComplex(dbcmdMergeComplexAclIns,
                                                                sShareServer, sShareName, sFolderPath,
                                                                dbdrAccounts["AccountDomain"].ToString(), dbdrAccounts["AccountExp"].ToString(), dbdrAccounts["AccountSID"].ToString(),
                                                                iComplexMask, startDate);
                                        }
                                        iComplexMask = complexmerge(dbdrComplexAcl["ShareComplex"].ToString(), 
                                                                dbdrComplexAcl["FolderComplex"].ToString());
                                        sShareServer = dbdrComplexAcl["ShareServer"].ToString();
                                        sShareName = dbdrComplexAcl["ShareName"].ToString();
                                        sFolderPath = dbdrComplexAcl["FolderPath"].ToString();
                                    }
                                    else
                                    {
                                        iComplexMask = complexmerge(dbdrComplexAcl["ShareComplex"].ToString(),
                                                                dbdrComplexAcl["FolderComplex"].ToString());
                                    }
                                }
                                if (0 != iComplexMask)
                                {
                                    dbRegMergeComplex(dbcmdMergeComplexAclIns,
                                                        sShareServer, sShareName, sFolderPath,
                                                        dbdrAccounts["AccountDomain"].ToString(), dbdrAccounts["AccountExp"].ToString(), dbdrAccounts["AccountSID"].ToString(),
                                                        iComplexMask, startDate);
                                }
                                dbdrComplexAcl.Close();

                            }
                            dbTran.Commit();
                        }
                        catch
                        {
                            // Closes whichever readers are still open, inner first, before rolling
                            // back.
                            if (dbdrComplexAcl != null && !dbdrComplexAcl.IsClosed)
                            {
                                dbdrComplexAcl.Close();
                            }
                            if (dbdrAccounts != null && !dbdrAccounts.IsClosed)
                            {
                                dbdrAccounts.Close();
                            }
                            dbTran.Rollback();
                            throw;
                        }
                        finally
                        {
                            dbdrAccounts.Dispose();
                            dbdrAccounts = null;
                            dbcmdAccountsCursSel.Dispose();
                            dbcmdAccountsCursSel = null;

                            // With no accounts the loop never opens a complex reader.
                            if (dbdrComplexAcl != null)
                            {
                                dbdrComplexAcl.Dispose();
                            }
                            dbdrComplexAcl = null;
                            dbcmdShareComplexAclCursSel.Dispose();
                            dbcmdShareComplexAclCursSel = null;
                            dbcmdFolderComplexAclCursSel.Dispose();
                            dbcmdFolderComplexAclCursSel = null;
                            dbcmdMergeComplexAclCursSel.Dispose();
                            dbcmdMergeComplexAclCursSel = null;
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                throw new dataEnumException(Int32.Parse(Properties.Resources.RetCodeStoreアクセスエラー),
                    Properties.Resources.ErrMsgStoreアクセスエラー, exp);
            }
            return (true);
        }

        //*****************************************************
        // dbRegShareComplex
        //*****************************************************
        static long dbRegShareComplex(DbCommand ComplexAclStoreIns, 
                                        string sShareServer, string sShareName, 
                                        string sAccountDomain, string sAccountExp, string sAccountSID,
                                        long iComplexMask, System.DateTime startDate)
        {
            // Binds seven positional values (location, account, and the mask and start time as
            // strings) and returns the affected row count. The order must match
            // ShareComplexAclStore's insert script.
            int iParamCount = 0;

            ComplexAclStoreIns.Parameters[iParamCount++].Value = sShareServer;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sShareName;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountDomain;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountExp;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountSID;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = iComplexMask.ToString();
            ComplexAclStoreIns.Parameters[iParamCount++].Value = startDate.ToString();

            long rcnt = ComplexAclStoreIns.ExecuteNonQuery();

            return rcnt;
        }

        //*****************************************************
        // dbRegFolderComplex
        //*****************************************************
        static long dbRegFolderComplex(DbCommand ComplexAclStoreIns, 
                                        string sShareServer, string sShareName, string sFolderPath,
                                        string sAccountDomain, string sAccountExp, string sAccountSID,
                                        long iComplexMask, System.DateTime startDate)
        {
            // Like dbRegShareComplex, with the folder path as the third of eight values, matching
            // FolderComplexAclStore's insert script.
            int iParamCount = 0;

            ComplexAclStoreIns.Parameters[iParamCount++].Value = sShareServer;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sShareName;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sFolderPath;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountDomain;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountExp;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountSID;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = iComplexMask.ToString();
            ComplexAclStoreIns.Parameters[iParamCount++].Value = startDate.ToString();

            long rcnt = ComplexAclStoreIns.ExecuteNonQuery();

            return rcnt;
        }

        //*****************************************************
        // dbRegMergeComplex
        //*****************************************************
        static long dbRegMergeComplex(DbCommand ComplexAclStoreIns, 
                                        string sShareServer, string sShareName, string sFolderPath,
                                        string sAccountDomain, string sAccountExp, string sAccountSID,
                                        long iComplexMask, System.DateTime startDate)
        {
            // Same eight-value layout as dbRegFolderComplex, bound for MergeComplexAclStore's
            // insert script.
            int iParamCount = 0;

            ComplexAclStoreIns.Parameters[iParamCount++].Value = sShareServer;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sShareName;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sFolderPath;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountDomain;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountExp;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = sAccountSID;
            ComplexAclStoreIns.Parameters[iParamCount++].Value = iComplexMask.ToString();
            ComplexAclStoreIns.Parameters[iParamCount++].Value = startDate.ToString();

            long rcnt = ComplexAclStoreIns.ExecuteNonQuery();

            return rcnt;
        }

        //*****************************************************
        // dbRegShare
        //*****************************************************
        static long dbRegShare(DbCommand dbcmdSharesIns, DbCommand dbcmdShareAclIns, 
                                    string defServer, string shareName, string userID, string password, 
                                    System.DateTime startDate)
        {
            // Writes one share row with its remark, then one row per ACL entry from
            // NativeMethods.NetShareGetAcls, and returns the total number of affected rows. Each
            // ACL entry must be a string array of at least seven elements, copied in order before
            // the start time. An empty ACL list still leaves the share row.
            long rcnt = 0;
            string Remark;
            int incnt;

            // Queried at the normalised server name rather than the raw path text.
            Remark = NativeMethods.NetShareGetRemark(defServer, shareName);
            incnt = 0;
            dbcmdSharesIns.Parameters[incnt++].Value = defServer;
            dbcmdSharesIns.Parameters[incnt++].Value = shareName;
            dbcmdSharesIns.Parameters[incnt++].Value = Remark;
            dbcmdSharesIns.Parameters[incnt++].Value = startDate.ToString();
            rcnt += dbcmdSharesIns.ExecuteNonQuery();


            ArrayList arrShareAcls = NativeMethods.NetShareGetAcls(defServer, shareName);
            foreach (string[] ShareAclData in arrShareAcls)
            {
                int outcnt = 0;
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[0];
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[1];
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[2];
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[3];
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[4];
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[5];
                dbcmdShareAclIns.Parameters[outcnt++].Value = ShareAclData[6];
                dbcmdShareAclIns.Parameters[outcnt++].Value = startDate.ToString();
                rcnt += dbcmdShareAclIns.ExecuteNonQuery();
            }

            return rcnt;
        }

        //*****************************************************
        // dbRegFolderRcc
        //*****************************************************
        static long dbRegFolderRcc(DbCommand dbcmdFoldersIns, DbCommand dbcmdFolderAclIns, 
                                    string defServer, string shareName, 
                                    string logicalPath, string parentPath, string folderName, int level, 
                                    string userID, string password, 
                                    System.DateTime startDate)
        {
            // Writes one folder row and its access rules, then recurses into subfolders while
            // level allows. Level 0 stops here, a positive level is passed on minus one, and a
            // negative level is passed on unchanged, so it has no depth limit. With level 2 the
            // root, its children and its grandchildren are stored. The returned count sums all
            // rows written at this folder and below.
            long rcnt = 0;

            // SIDs are resolved against this name, where a listed domain server is replaced by the
            // domain name.
            string conServer = _DomainInfo.cnvDc2Domain(defServer);
            string OwnerSID = "";
            try
            {
                // An InvalidOperationException leaves OwnerSID empty and the folder is still
                // written. Other exceptions here lie outside the try below and propagate to the
                // caller.
                OwnerSID = File.GetAccessControl(logicalPath).GetOwner(typeof(SecurityIdentifier)).ToString();
            }
            catch(InvalidOperationException)
            {
            }
            string[] ownerDesc = NativeMethods.cnvSid2DAcInfo(conServer, OwnerSID);

            DirectoryInfo myDirInfo;
            DirectorySecurity myAcls;

            int outcnt = 0;
            dbcmdFoldersIns.Parameters[outcnt++].Value = defServer;
            dbcmdFoldersIns.Parameters[outcnt++].Value = shareName;
            dbcmdFoldersIns.Parameters[outcnt++].Value = logicalPath;
            dbcmdFoldersIns.Parameters[outcnt++].Value = parentPath;
            dbcmdFoldersIns.Parameters[outcnt++].Value = folderName;
            dbcmdFoldersIns.Parameters[outcnt++].Value = ownerDesc[0];
            dbcmdFoldersIns.Parameters[outcnt++].Value = ownerDesc[1];
            dbcmdFoldersIns.Parameters[outcnt++].Value = startDate.ToString();
            // The folder row is inserted before its rules are read, so a later failure in this
            // folder leaves the row in the open transaction.
            rcnt += dbcmdFoldersIns.ExecuteNonQuery();

            try
            {
                myDirInfo = new DirectoryInfo(logicalPath);
                myAcls = myDirInfo.GetAccessControl();
                // Returns both explicit and inherited rules, with identities as
                // SecurityIdentifier.
                AuthorizationRuleCollection myAccessRules = myAcls.GetAccessRules(true, true, typeof(SecurityIdentifier));

                foreach (FileSystemAccessRule myAccessRule in myAccessRules)
                {

                    string AccountSID = myAccessRule.IdentityReference.Translate(typeof(SecurityIdentifier)).Value;
                    string[] AccountDesc = NativeMethods.cnvSid2DAcInfo(conServer, AccountSID);

                    outcnt = 0;
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = defServer;
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = shareName;
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = logicalPath;
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = AccountDesc[0];
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = AccountDesc[1];
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = (int)myAccessRule.AccessControlType;
                    // A rights value with every bit set, which equals -1 as an int, is stored as
                    // the FullControl value instead.
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = (int)(((FileSystemRights)(-1) == myAccessRule.FileSystemRights) ? FileSystemRights.FullControl : myAccessRule.FileSystemRights);
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = (int)myAccessRule.InheritanceFlags;
                    dbcmdFolderAclIns.Parameters[outcnt++].Value = startDate.ToString();
                    rcnt += dbcmdFolderAclIns.ExecuteNonQuery();
                }

                if (level != 0)
                {
                    DirectoryInfo[] arrDirInfo = myDirInfo.GetDirectories();
                    foreach (DirectoryInfo subDirInfo in arrDirInfo)
                    {
                        // An UnauthorizedAccessException from a child sets bWarning and moves on
                        // to the next sibling, and rows the child wrote before failing stay in the
                        // transaction. Other exceptions end the whole entry.
                        try
                        {
                            rcnt += dbRegFolderRcc(dbcmdFoldersIns, dbcmdFolderAclIns, defServer, shareName, 
                                    logicalPath + @"\" + subDirInfo.Name, logicalPath, subDirInfo.Name, (level > 0) ? level - 1 : level, 
                                    userID, password, 
                                    startDate);
                        }
                        catch (UnauthorizedAccessException)
                        {
                            bWarning = true;
                        }
                    }
                }
            }
            catch
            {
                bWarning = true;
                throw;
            }
            return rcnt;
        }

        //*****************************************************
        // dbRegAccounts
        //*****************************************************
        static long dbRegAccounts(DbCommand dbcmdAccountsIns, string accountDomain, string userID, string password, System.DateTime startDate)
        {
            // Gathers one source's accounts from five lists (users, groups, local groups,
            // well-known SIDs and WMI Win32_Group) and stores each through dbRegAccountPart under
            // the same accountDomain. The native queries go to cnvConServer of the name, which is
            // the logon server for the own domain. Only the WMI query uses the credentials.
            // Returns the total affected rows.
            long rcnt = 0;
            string conServer = _DomainInfo.cnvConServer(accountDomain);

            Console.WriteLine(" ** User処理");
            rcnt += dbRegAccountPart(dbcmdAccountsIns, accountDomain, NativeMethods._NetUserEnum(conServer), startDate);

            Console.WriteLine(" ** Group処理");
            rcnt += dbRegAccountPart(dbcmdAccountsIns, accountDomain, NativeMethods._NetGroupEnum(conServer), startDate);

            Console.WriteLine(" ** LocalGroup処理");
            rcnt += dbRegAccountPart(dbcmdAccountsIns, accountDomain, NativeMethods._NetLocalGroupEnum(conServer), startDate);

            Console.WriteLine(" ** WellKnown処理");
            rcnt += dbRegAccountPart(dbcmdAccountsIns, accountDomain, NativeMethods._EnumWellKnownSID(conServer), startDate);

            Console.WriteLine(" ** Win32Group処理");
            // A WMI scope that cannot be set up yields an empty list, so this part adds no rows
            // instead of failing.
            rcnt += dbRegAccountPart(dbcmdAccountsIns, accountDomain, getWin32ClassAccounts(conServer, accountDomain, "Win32_Group", userID, password), startDate);

            return rcnt;
        }

        //*****************************************************
        // dbRegAccountPart
        //*****************************************************
        static long dbRegAccountPart(DbCommand dbcmdAccountsIns, string accountDomain, ArrayList colAccountsInfo, System.DateTime startDate)
        {
            // Inserts one Accounts row per string array. The first value is the domain after
            // cnvDc2Domain, the second Domain or Local by isDomainOrDC, then the array's first
            // nine elements in order, and last the start time. Example: DC1, when listed in
            // dcServers, stores the domain name with kind Domain, while FS1 stores FS1 with kind
            // Local. Each array needs at least nine elements.
            long rcnt = 0;
            foreach (string[] AccountsInfo in colAccountsInfo)
            {
                int incnt = 0;
                int outcnt = 0;
                dbcmdAccountsIns.Parameters[incnt++].Value = _DomainInfo.cnvDc2Domain(accountDomain);
                dbcmdAccountsIns.Parameters[incnt++].Value = (_DomainInfo.isDomainOrDC(accountDomain)) ? "Domain" : "Local";
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = AccountsInfo[outcnt++];
                dbcmdAccountsIns.Parameters[incnt++].Value = startDate.ToString();
                rcnt += dbcmdAccountsIns.ExecuteNonQuery();
            }
            return rcnt;
        }

        //*****************************************************
        // dbRegMembers
        //*****************************************************
        static long dbRegMembers(DbCommand dbcmdMembersIns, 
                                    string accountDomain, ArrayList colMembersInfo, 
                                    System.DateTime startDate)
        {
            // Inserts one Members row per string array of at least four elements. The values are
            // accountDomain, elements 0 and 1, a domain column, elements 2 and 3, and the start
            // time. The domain column is element 2 when that equals the own domain name and
            // accountDomain otherwise. Example: with accountDomain FS1, an element 2 equal to the
            // domain name gives that name, while element 2 FS1 gives FS1. Element 2 must not be
            // null, since isDomain calls Equals on it.
            long rcnt = 0;

            foreach (string[] MembersInfo in colMembersInfo)
            {
                int incnt = 0;
                int outcnt = 0;
                dbcmdMembersIns.Parameters[incnt++].Value = accountDomain;
                dbcmdMembersIns.Parameters[incnt++].Value = MembersInfo[outcnt++];
                dbcmdMembersIns.Parameters[incnt++].Value = MembersInfo[outcnt++];
                dbcmdMembersIns.Parameters[incnt++].Value = (_DomainInfo.isDomain(MembersInfo[2])) ? MembersInfo[2] : accountDomain;
                dbcmdMembersIns.Parameters[incnt++].Value = MembersInfo[outcnt++];
                dbcmdMembersIns.Parameters[incnt++].Value = MembersInfo[outcnt++];
                dbcmdMembersIns.Parameters[incnt++].Value = startDate.ToString();
                rcnt += dbcmdMembersIns.ExecuteNonQuery();
            }
            return rcnt;
        }

        //*****************************************************
        // getWin32ClassAccounts
        //*****************************************************
        public static ArrayList getWin32ClassAccounts(string conServer, string accountDomain, string win32Class, string userID, string password)
        {
            // Queries a WMI class on conServer and turns each instance into the ten-element
            // account array used by dbRegAccountPart. For a domain or listed server name no filter
            // is set. Otherwise only instances whose Domain equals accountDomain are selected,
            // with backslash and single quote escaped for WQL, so O'X becomes Domain='O\'X'. If no
            // searcher could be made, the list is empty.
            ArrayList arrWin32ClassAccounts = new ArrayList();
            string condition;
            if (_DomainInfo.isDomainOrDC(accountDomain))
            {
                condition = "";
            } else {
                condition = "Domain='" + accountDomain.Replace("\\", "\\\\").Replace("'", "\\'") + "'";
            }
            ManagementObjectSearcher query = getManagementObjectSearcher(conServer, win32Class, condition, userID, password);
            if (query != null)
            {
                ManagementObjectCollection results;
                results = query.Get();
                foreach (ManagementObject me in results)
                {
                    string AccountType = null;
                    string name = me["Name"].ToString();
                    string comment = me["Description"].ToString();
                    // SIDType follows the SID_NAME_USE values: 1 user, 2 group, 4 alias, 5
                    // well-known group. Aliases whose Domain is the own domain, and all other
                    // types, leave AccountType null and are skipped.
                    switch (Convert.ToInt32(me["SIDType"]))
                    {
                        case 1:
                            AccountType = "User";
                            break;
                        case 2:
                            AccountType = "Group";
                            break;
                        case 4:
                            if (!_DomainInfo.isDomain(me["Domain"].ToString()))
                            {
                                AccountType = "LocalGroup";
                            }
                            break;
                        case 5:
                            AccountType = "WellKnown";
                            break;
                    }
                    if (AccountType != null)
                    {
                        // Domain, name and SID text come from the first three elements of
                        // cnvSid2DAcInfo, while the WMI name and description fill the fifth and
                        // sixth elements.
                        string[] sDomAcc = NativeMethods.cnvSid2DAcInfo(conServer, me["SID"].ToString());
                        arrWin32ClassAccounts.Add(new string[]
                        {sDomAcc[0], sDomAcc[1], sDomAcc[2], AccountType, name, comment, null, null, null, System.DateTime.Now.ToString() });
                    }
                }
                // An exception from Get or from the loop is not caught here and reaches
                // enumAccounts.
                results.Dispose();
                query.Dispose();
            }
            return arrWin32ClassAccounts;
        }

        //*****************************************************
        // getManagementObjectSearcher
        //*****************************************************
        private static ManagementObjectSearcher getManagementObjectSearcher(string conServer, string win32Class, string condition, string userID, string password)
        {
            // Connects to root\cimv2 on conServer and prepares a searcher; nothing is fetched
            // until the caller calls Get. With a class name, the query selects that class with
            // condition as its filter text. With a null class, condition is used as the whole
            // query string. Any failure while setting up sets bWarning and returns null.
            ManagementScope scopeWmi;
            ManagementObjectSearcher query = null;
            try
            {
                // Explicit credentials are used only for a remote server when a user is given. WMI
                // rejects explicit credentials on local connections, and with no user the process
                // identity is used.
                if (userID == null || _DomainInfo.isLocal(conServer))
                {
                    scopeWmi = new ManagementScope(@"\\" + conServer + @"\root\cimv2");
                }
                else
                {
                    ConnectionOptions op = new ConnectionOptions();
                    op.Username = userID;
                    op.Password = password;
                    scopeWmi = new ManagementScope(@"\\" + conServer + @"\root\cimv2", op);
                }
                // Connecting here makes an unreachable or refusing server fail inside this try
                // rather than later in Get.
                scopeWmi.Connect();
                SelectQuery queryWmi = new SelectQuery();
                if (win32Class != null)
                {
                    queryWmi.ClassName = win32Class;
                    queryWmi.Condition = condition;
                }
                else
                {
                    queryWmi.QueryString = condition;
                }
                query = new ManagementObjectSearcher(scopeWmi, queryWmi);

            }
            catch
            {
                bWarning = true;
            }
            return query;

        }
        //*****************************************************
        // getParamdDbCommand
        //*****************************************************
        private static DbCommand getParamdDbCommand(DbConnection dbConn, DbTransaction dbTran, string script, int paramCount)
        {
            // Creates a command on the connection, enlists it in the transaction when one is
            // given, and adds paramCount untyped parameters named p1 to pN. Callers fill them by
            // index, so the script's placeholders must follow the order of the assigned values. A
            // paramCount of 0 gives a command without parameters.
            DbCommand dbcmd = dbConn.CreateCommand();
            if (dbTran != null)
            {
                dbcmd.Transaction = dbTran;
            }
            dbcmd.CommandText = script;
            DbParameter[] DbParams = new DbParameter[paramCount];
            for (int i = 0; i < (DbParams.Length); ++i)
            {
                DbParams[i] = dbcmd.CreateParameter();
                // Names start at p1, so index 0 is p1 and index 2 is p3.
                DbParams[i].ParameterName = string.Format("p{0}", (i + 1));
                dbcmd.Parameters.Add(DbParams[i]);
            }
            return (dbcmd);
        }

        //*****************************************************
        // maskmerge
        //*****************************************************
        private static long maskmerge(string shareType, string shareMask, string folderType, string folderMask)
        {
            // Combines a share mask and a folder mask by their type strings. Both 0 gives the
            // intersection, and a side of type 1 is first inverted in its low 32 bits. Any other
            // pairing, including both 1, gives 0, so the caller writes nothing. Both masks must
            // parse as Int64, or a FormatException reaches the caller's catch.
            long iComplexMask;
            long lShareMask = Int64.Parse(shareMask);
            long lFolderMask = Int64.Parse(folderMask);

            if ("0".Equals(shareType) && "0".Equals(folderType))
            {
                iComplexMask = lShareMask & lFolderMask;
            }
            else if ("1".Equals(shareType) && "0".Equals(folderType))
            {
                // 0xFFFFFFFF is an unsigned int that widens to long for the XOR, so only bits 0 to
                // 31 are flipped and any higher bits of the mask pass through unchanged.
                iComplexMask = (0xFFFFFFFF ^ lShareMask) & lFolderMask;
            }
            else if ("0".Equals(shareType) && "1".Equals(folderType))
            {
                iComplexMask = lShareMask & (0xFFFFFFFF ^ lFolderMask);
            }
            else
            {
                iComplexMask = 0;
            }
            return (iComplexMask);
        }

        //*****************************************************
        // complexadd
        //*****************************************************
        private static long complexadd(long iComplexMask, string sAceType, string sAccessMask, string sAceFlags)
        {
            // Applies one ACE to a running mask: type 0 sets its bits and any other type clears
            // them. Example: 0 with type 0 mask 6 gives 6, then type 1 mask 2 gives 4, and a later
            // type 0 mask 2 would give 6 again, so the result depends on row order.
            long lAccessMask = Int64.Parse(sAccessMask);

            if ("0".Equals(sAceType))
            {
                iComplexMask |= lAccessMask;
            }
            else
            {
                iComplexMask &= (0xFFFFFFFF ^ lAccessMask);
            }

            return (iComplexMask);
        }

        //*****************************************************
        // complexmerge
        //*****************************************************
        private static long complexmerge(string shareMask, string folderMask)
        {
            // Intersects the two precomputed masks, so a bit survives only if both have it; 6 and
            // 3 give 2.
            long iComplexMask;
            long lShareMask = Int64.Parse(shareMask);
            long lFolderMask = Int64.Parse(folderMask);

            iComplexMask = lShareMask & lFolderMask;
            return (iComplexMask);
        }
    }
}
