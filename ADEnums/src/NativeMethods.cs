/*
 * Calls netapi32 and advapi32 functions and runs an LDAP search, and returns plain string rows so
 * callers never handle native buffers. Most Net* wrappers copy each returned record into a managed
 * struct with toArray, which also frees the buffer. They then resolve names and SIDs through
 * lookupSid or cnvName2DAcInfo to build {AccountExp, AccountSID, AccountName} triples. Paging
 * wrappers loop while the status is ERROR_MORE_DATA and pass a resume handle between calls. The
 * class keeps no state between calls except its constant tables.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;

namespace ADFolder
{
    /// <summary>
    /// ADEnums が使う Win32 API (netapi32 / advapi32) と LDAP 照会の呼び出し。
    /// Windows 専用。Mono on Linux では DLL が無く DllNotFoundException になる。
    /// Net* の失敗は Win32Exception で投げる (呼び出し側のエラーコードに変換される)。
    /// </summary>
    internal static class NativeMethods
    {
        //*****************************************************
        // 定数
        //*****************************************************
        private const int NERR_Success = 0;
        /// <summary>
        /// A partial buffer comes with this status when more entries remain; the paging loops keep
        /// what was read and call again with the updated resume handle.
        /// </summary>
        private const int ERROR_MORE_DATA = 234;
        /// <summary>
        /// These not-found statuses, together with the two NERR_*NotFound codes below, are the set
        /// isNotFound turns into an empty result instead of an exception.
        /// </summary>
        private const int ERROR_NO_SUCH_USER = 1317;
        private const int ERROR_NONE_MAPPED = 1332;
        private const int ERROR_NO_SUCH_ALIAS = 1376;
        private const int NERR_GroupNotFound = 2220;
        private const int NERR_UserNotFound = 2221;
        /// <summary>
        /// _NetGetDCName reads this as "not joined to a domain" only when no domain name was
        /// passed.
        /// </summary>
        private const int NERR_DCNotFound = 2453;
        /// <summary>
        /// Passed as prefmaxlen, so the API sizes the output buffer itself for each call.
        /// </summary>
        private const int MAX_PREFERRED_LENGTH = -1;
        /// <summary>
        /// OR-ed together in _NetServerEnum so that both primary and backup domain controllers are
        /// listed.
        /// </summary>
        private const uint SV_TYPE_DOMAIN_CTRL = 0x08;
        private const uint SV_TYPE_DOMAIN_BAKCTRL = 0x10;
        /// <summary>
        /// Passed to DsEnumerateDomainTrusts as request flags and also tested against each returned
        /// entry's Flags field.
        /// </summary>
        private const uint DS_DOMAIN_IN_FOREST = 0x01;
        private const uint DS_DOMAIN_DIRECT_OUTBOUND = 0x02;
        private const uint DS_DOMAIN_PRIMARY = 0x08;
        /// <summary>
        /// The acct_expires value for an account with no expiry; _NetUserEnum maps it to a fixed
        /// date instead of adding it as seconds.
        /// </summary>
        private const uint TIMEQ_FOREVER = 0xFFFFFFFF;

        // 固定の Well-Known SID (ドメイン相対でないもの)
        private static readonly string[] WellKnownSIDs = {
            "S-1-1-0", "S-1-2-0", "S-1-3-0", "S-1-3-1", "S-1-5-1", "S-1-5-2", "S-1-5-3", "S-1-5-4",
            "S-1-5-6", "S-1-5-7", "S-1-5-9", "S-1-5-10", "S-1-5-11", "S-1-5-12", "S-1-5-13",
            "S-1-5-14", "S-1-5-18", "S-1-5-19", "S-1-5-20" };

        /// <summary>
        /// Numbering starts at 1 to line up with the native values; lookupSid returns the member
        /// name through ToString as sidType, so renaming a member changes that output text.
        /// </summary>
        private enum SID_NAME_USE
        {
            SidTypeUser = 1, SidTypeGroup, SidTypeDomain, SidTypeAlias, SidTypeWellKnownGroup,
            SidTypeDeletedAccount, SidTypeInvalid, SidTypeUnknown, SidTypeComputer, SidTypeLabel
        }

        //*****************************************************
        // 構造体
        //*****************************************************
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct USER_INFO_2
        {
            /// <summary>
            /// Field order and types must match the native level-2 record exactly, because toArray
            /// steps through the buffer by Marshal.SizeOf of this struct.
            /// </summary>
            public string name, password;
            public uint password_age, priv;
            public string home_dir, comment;
            public uint flags;
            public string script_path;
            public uint auth_flags;
            public string full_name, usr_comment, parms, workstations;
            public uint last_logon, last_logoff, acct_expires, max_storage, units_per_week;
            /// <summary>
            /// Kept as a raw pointer only to keep the layout right; it is never read.
            /// </summary>
            public IntPtr logon_hours;
            public uint bad_pw_count, num_logons;
            public string logon_server;
            public uint country_code, code_page;
        }

        // GROUP_INFO_1 / LOCALGROUP_INFO_1 共通
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct GROUP_INFO_1
        {
            /// <summary>
            /// Both level-1 group records are a name pointer followed by a comment pointer, so this
            /// one layout reads either buffer.
            /// </summary>
            public string name, comment;
        }

        // GROUP_USERS_INFO_0 / LOCALGROUP_USERS_INFO_0 共通
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct NAME_INFO_0
        {
            /// <summary>
            /// A single string pointer, which matches the level-0 records of NetUserGetGroups,
            /// NetUserGetLocalGroups and NetGroupGetUsers.
            /// </summary>
            public string name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct LOCALGROUP_MEMBERS_INFO_2
        {
            /// <summary>
            /// Points into the Net* buffer itself and is valid only until NetApiBufferFree, so
            /// _NetLocalGroupGetMembers turns it into text before freeing.
            /// </summary>
            public IntPtr sid;
            public SID_NAME_USE sidusage;
            /// <summary>
            /// Holds the DOMAIN\name form; only the part before the backslash is kept as MemberExp.
            /// </summary>
            public string domainandname;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SERVER_INFO_100
        {
            public uint platform_id;
            public string name;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHARE_INFO_1
        {
            public string netname;
            public uint type;
            public string remark;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHARE_INFO_502
        {
            public string netname;
            public uint type;
            public string remark;
            public uint permissions, max_uses, current_uses;
            public string path, passwd;
            public uint reserved;
            /// <summary>
            /// Points to a descriptor inside the returned buffer; NetShareGetAcls copies it out as
            /// one block of GetSecurityDescriptorLength bytes.
            /// </summary>
            public IntPtr security_descriptor;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DS_DOMAIN_TRUSTS
        {
            public string NetbiosDomainName, DnsDomainName;
            public uint Flags, ParentIndex, TrustType, TrustAttributes;
            public IntPtr DomainSid;
            /// <summary>
            /// The Guid is embedded by value, so its 16 bytes count in Marshal.SizeOf and in the
            /// record stride used by toArray.
            /// </summary>
            public Guid DomainGuid;
        }

        //*****************************************************
        // P/Invoke
        //*****************************************************
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetApiBufferFree(IntPtr buffer);
        /// <summary>
        /// The DC name comes back with leading backslashes in a buffer that must be released with
        /// NetApiBufferFree.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetGetDCName(string servername, string domainname, out IntPtr bufptr);
        /// <summary>
        /// DomainCount records are returned in one contiguous buffer, which dsTrusts hands to
        /// toArray.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int DsEnumerateDomainTrusts(string ServerName, uint Flags, out IntPtr Domains, out int DomainCount);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetServerEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, uint servertype, string domain, ref int resume_handle);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetShareGetInfo(string servername, string netname, int level, out IntPtr bufptr);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetUserEnum(string servername, int level, int filter, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, ref int resume_handle);
        /// <summary>
        /// NetGroupEnum and NetLocalGroupEnum share this exact signature, so either can be passed
        /// as a GroupEnumFunc.
        /// </summary>
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetGroupEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, ref IntPtr resume_handle);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetLocalGroupEnum(string servername, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, ref IntPtr resume_handle);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetUserGetGroups(string servername, string username, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetUserGetLocalGroups(string servername, string username, int level, int flags, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetGroupGetUsers(string servername, string groupname, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, ref IntPtr ResumeHandle);
        [DllImport("netapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int NetLocalGroupGetMembers(string servername, string localgroupname, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, ref IntPtr resumehandle);

        /// <summary>
        /// SetLastError is set on the advapi32 imports so that Marshal.GetLastWin32Error can read
        /// the failure code after a false return.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountSid(string lpSystemName, IntPtr Sid, StringBuilder lpName, ref int cchName,
            StringBuilder ReferencedDomainName, ref int cchReferencedDomainName, out SID_NAME_USE peUse);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool LookupAccountName(string lpSystemName, string lpAccountName, IntPtr Sid, ref int cbSid,
            StringBuilder ReferencedDomainName, ref int cchReferencedDomainName, out SID_NAME_USE peUse);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ConvertStringSidToSid(string StringSid, out IntPtr Sid);
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool ConvertSidToStringSid(IntPtr Sid, out IntPtr StringSid);
        /// <summary>
        /// Gives the byte count used to copy a share descriptor into managed memory.
        /// </summary>
        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetSecurityDescriptorLength(IntPtr pSecurityDescriptor);
        /// <summary>
        /// Releases the buffers allocated by ConvertStringSidToSid and ConvertSidToStringSid.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr LocalFree(IntPtr hMem);

        //*****************************************************
        // _NetGetDCName
        //*****************************************************
        // ドメインの DC 名 ("\\" を除いた大文字)。null はプライマリドメイン。
        // ローカルアカウント実行で DC が無い場合 (ドメイン未参加) は null を返す。
        public static string _NetGetDCName(string domain)
        {
            IntPtr buf;
            // A null server name makes the query run from the local machine.
            int st = NetGetDCName(null, domain, out buf);
            // Only the primary-domain query tolerates a missing DC; a named domain with no DC
            // still throws.
            if (st == NERR_DCNotFound && domain == null) return null;
            if (st != NERR_Success) throw new Win32Exception(st);
            string dc = Marshal.PtrToStringUni(buf);
            NetApiBufferFree(buf);
            // For example, a returned \\dc01 becomes DC01.
            return dc.TrimStart('\\').ToUpper();
        }

        //*****************************************************
        // _DsEnumerateDomainTrustsEx
        //*****************************************************
        // プライマリドメインの DNS 名
        public static string _DsEnumerateDomainTrustsEx(string server)
        {
            // Each entry's Flags is tested again, and the DNS name of the first entry flagged
            // primary is returned; with no such entry the result is null.
            foreach (DS_DOMAIN_TRUSTS t in dsTrusts(server, DS_DOMAIN_PRIMARY))
            {
                if ((t.Flags & DS_DOMAIN_PRIMARY) != 0) return t.DnsDomainName;
            }
            return null;
        }

        //*****************************************************
        // _DsEnumerateDomainTrusts
        //*****************************************************
        // 信頼先ドメインの NetBIOS 名 (プライマリ自身は除く)
        public static string[] _DsEnumerateDomainTrusts(string server)
        {
            ArrayList names = new ArrayList();
            // Asks for directly trusted and same-forest domains; any entry flagged primary is
            // dropped, as is any entry without a NetBIOS name.
            foreach (DS_DOMAIN_TRUSTS t in dsTrusts(server, DS_DOMAIN_DIRECT_OUTBOUND | DS_DOMAIN_IN_FOREST))
            {
                if ((t.Flags & DS_DOMAIN_PRIMARY) == 0 && t.NetbiosDomainName != null) names.Add(t.NetbiosDomainName);
            }
            return (string[])names.ToArray(typeof(string));
        }

        private static DS_DOMAIN_TRUSTS[] dsTrusts(string server, uint flags)
        {
            IntPtr buf;
            int cnt;
            // buf and cnt describe one contiguous array; a non-zero status throws before the
            // buffer is read.
            int st = DsEnumerateDomainTrusts(server, flags, out buf, out cnt);
            if (st != NERR_Success) throw new Win32Exception(st);
            // toArray frees buf after copying, so callers receive only managed copies of the
            // string fields.
            return toArray<DS_DOMAIN_TRUSTS>(buf, cnt);
        }

        //*****************************************************
        // _NetServerEnum
        //*****************************************************
        // ドメインの DC (PDC/BDC) 名 (大文字)。NetServerEnum の servername は予約 (NULL) のため server は使わない。
        // resume_handle も予約で進まないため呼び出しは 1 回 (ERROR_MORE_DATA でも読めた分を返す)
        public static string[] _NetServerEnum(string server, string domain)
        {
            ArrayList names = new ArrayList();
            int resume = 0;
            IntPtr buf;
            int cnt, total;
            // Level 100 returns a platform id and a name for each server; only the name is used.
            int st = NetServerEnum(null, 100, out buf, MAX_PREFERRED_LENGTH, out cnt, out total,
                    SV_TYPE_DOMAIN_CTRL | SV_TYPE_DOMAIN_BAKCTRL, domain, ref resume);
            if (st != NERR_Success && st != ERROR_MORE_DATA) throw new Win32Exception(st);
            // Names are upper-cased, the same case as the result of _NetGetDCName.
            foreach (SERVER_INFO_100 si in toArray<SERVER_INFO_100>(buf, cnt)) names.Add(si.name.ToUpper());
            return (string[])names.ToArray(typeof(string));
        }

        //*****************************************************
        // NetShareGetRemark
        //*****************************************************
        public static string NetShareGetRemark(string server, string share)
        {
            IntPtr buf;
            // Level 1 gives name, type and remark; toArray with a count of 1 reads the single
            // record and frees the buffer.
            int st = NetShareGetInfo(server, share, 1, out buf);
            if (st != NERR_Success) throw new Win32Exception(st);
            return toArray<SHARE_INFO_1>(buf, 1)[0].remark;
        }

        //*****************************************************
        // NetShareGetAcls
        //*****************************************************
        // 共有 ACE ごとに {ShareServer, ShareName, AccountExp, AccountSID, AceType, AccessMask, AceFlags}
        // セキュリティ記述子が無い共有は行なし
        public static ArrayList NetShareGetAcls(string server, string share)
        {
            ArrayList acls = new ArrayList();
            IntPtr buf;
            // Level 502 adds the share's security descriptor to the level-1 fields.
            int st = NetShareGetInfo(server, share, 502, out buf);
            if (st != NERR_Success) throw new Win32Exception(st);
            // The finally block frees buf on every path, including the early returns and any
            // exception while the ACL is parsed.
            try
            {
                SHARE_INFO_502 si = (SHARE_INFO_502)Marshal.PtrToStructure(buf, typeof(SHARE_INFO_502));
                if (si.security_descriptor == IntPtr.Zero) return acls;
                // The descriptor lives inside buf, so it is copied to a managed array before the
                // finally block frees that memory.
                byte[] sd = new byte[GetSecurityDescriptorLength(si.security_descriptor)];
                Marshal.Copy(si.security_descriptor, sd, 0, sd.Length);
                // Parsing starts at offset 0 of the copy; a descriptor without a DACL gives null
                // and produces no rows.
                RawAcl dacl = new RawSecurityDescriptor(sd, 0).DiscretionaryAcl;
                if (dacl == null) return acls;
                foreach (GenericAce ace in dacl)
                {
                    // Each row needs a SecurityIdentifier, so any ACE that is not a KnownAce is
                    // skipped.
                    KnownAce ka = ace as KnownAce;
                    if (ka == null) continue;
                    string sid = ka.SecurityIdentifier.Value;
                    // Numeric fields are written as decimal text; for example, an AccessMask of
                    // 0x1F01FF becomes "2032127". AccountExp is the domain part from
                    // cnvSid2DAcInfo and is empty when the SID does not resolve.
                    acls.Add(new string[] { server, share, cnvSid2DAcInfo(server, sid)[0], sid,
                        ((int)ka.AceType).ToString(), ((uint)ka.AccessMask).ToString(), ((int)ka.AceFlags).ToString() });
                }
            }
            finally
            {
                NetApiBufferFree(buf);
            }
            return acls;
        }

        //*****************************************************
        // _NetUserEnum
        //*****************************************************
        // アカウント行 {AccountExp, AccountSID, AccountName, AccountClass, FullName, Description,
        //               UserFlags, ExpireDate, PasswordLastChanged, 取得時刻}
        public static ArrayList _NetUserEnum(string server)
        {
            ArrayList rows = new ArrayList();
            // resume starts at 0 and NetUserEnum advances it; the loop repeats while
            // ERROR_MORE_DATA reports more entries.
            int resume = 0, st;
            do
            {
                IntPtr buf;
                int cnt, total;
                // Level 2 fills USER_INFO_2 records, and each page is copied and freed by toArray
                // before the next call.
                st = NetUserEnum(server, 2, 0, out buf, MAX_PREFERRED_LENGTH, out cnt, out total, ref resume);
                if (st != NERR_Success && st != ERROR_MORE_DATA) throw new Win32Exception(st);
                foreach (USER_INFO_2 ui in toArray<USER_INFO_2>(buf, cnt))
                {
                    // The name is resolved again on the same server to get its domain and SID; a
                    // name that fails to resolve throws and ends the whole enumeration.
                    string[] da = cnvName2DAcInfo(server, ui.name);
                    // 無期限は 1970/01/01 (cnvAccountIconName が Normal と判定する値)
                    DateTime expire = (ui.acct_expires == TIMEQ_FOREVER) ? new DateTime(1970, 1, 1)
                        : new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(ui.acct_expires).ToLocalTime();
                    // Set acct_expires counts seconds from 1970-01-01 UTC; for example, 86400
                    // becomes 1970-01-02 00:00 UTC before conversion to local time.
                    // PasswordLastChanged is estimated as now minus password_age seconds, and
                    // dates are formatted in the current culture.
                    rows.Add(new string[] { da[0], da[1], da[2], "User", ui.full_name, ui.comment,
                        ui.flags.ToString(), expire.ToString(), DateTime.Now.AddSeconds(-ui.password_age).ToString(),
                        DateTime.Now.ToString() });
                }
            } while (st == ERROR_MORE_DATA);
            return rows;
        }

        //*****************************************************
        // _NetGroupEnum
        //*****************************************************
        public static ArrayList _NetGroupEnum(string server)
        {
            return enumGroups(NetGroupEnum, server, "Group");
        }

        //*****************************************************
        // _NetLocalGroupEnum
        //*****************************************************
        public static ArrayList _NetLocalGroupEnum(string server)
        {
            return enumGroups(NetLocalGroupEnum, server, "LocalGroup");
        }

        // NetGroupEnum と NetLocalGroupEnum は同じ引数の形 (レベル 1 は名前とコメント)
        private delegate int GroupEnumFunc(string servername, int level, out IntPtr bufptr, int prefmaxlen,
            out int entriesread, out int totalentries, ref IntPtr resume_handle);

        /// <summary>
        /// One paging loop serves both group enumerators; the resume handle is an IntPtr here
        /// because these two APIs take a pointer-sized handle, while NetUserEnum takes an int.
        /// </summary>
        private static ArrayList enumGroups(GroupEnumFunc groupEnum, string server, string accountClass)
        {
            ArrayList rows = new ArrayList();
            IntPtr resume = IntPtr.Zero;
            int st;
            do
            {
                IntPtr buf;
                int cnt, total;
                // Level 1 yields GROUP_INFO_1-shaped records from either API.
                st = groupEnum(server, 1, out buf, MAX_PREFERRED_LENGTH, out cnt, out total, ref resume);
                if (st != NERR_Success && st != ERROR_MORE_DATA) throw new Win32Exception(st);
                // Rows are appended page by page; toArray frees each page's buffer before the next
                // call.
                addGroupRows(rows, server, accountClass, toArray<GROUP_INFO_1>(buf, cnt));
            } while (st == ERROR_MORE_DATA);
            return rows;
        }

        // グループ行: FullName はグループ名、UserFlags 以降の 3 項目は null (Win32 行と同じ形)
        private static void addGroupRows(ArrayList rows, string server, string accountClass, GROUP_INFO_1[] groups)
        {
            // Each unqualified group name is resolved by LookupAccountName on the server, and a
            // failed lookup throws out of the whole enumeration.
            foreach (GROUP_INFO_1 gi in groups)
            {
                string[] da = cnvName2DAcInfo(server, gi.name);
                rows.Add(new string[] { da[0], da[1], da[2], accountClass, gi.name, gi.comment, null, null, null, DateTime.Now.ToString() });
            }
        }

        //*****************************************************
        // _EnumWellKnownSID
        //*****************************************************
        // サーバが解決できた Well-Known SID のみ
        public static ArrayList _EnumWellKnownSID(string server)
        {
            ArrayList rows = new ArrayList();
            // Each fixed SID is looked up on the given server; an empty AccountName is the {"",
            // sid, ""} fallback from cnvSid2DAcInfo and marks a SID that did not resolve.
            foreach (string sid in WellKnownSIDs)
            {
                string[] da = cnvSid2DAcInfo(server, sid);
                if (da[2].Length == 0) continue;
                // The resolved name also fills FullName, and Description is empty, so the row
                // keeps the same ten columns as user rows.
                rows.Add(new string[] { da[0], da[1], da[2], "WellKnown", da[2], "", null, null, null, DateTime.Now.ToString() });
            }
            return rows;
        }

        //*****************************************************
        // _NetUserGetGroups
        //*****************************************************
        // メンバ行 {GroupExp, GroupSID, MemberExp, MemberSID}。ユーザでなければ行なし
        public static ArrayList _NetUserGetGroups(string server, string accountExp, string accountSID)
        {
            ArrayList rows = new ArrayList();
            string domain, sidType;
            // The SID is resolved to a bare name plus its domain; a SID that does not resolve
            // gives no rows instead of an error.
            string name = lookupSid(server, accountSID, out domain, out sidType);
            if (name == null) return rows;
            IntPtr buf;
            int cnt, total;
            // Only the bare name is passed to NetUserGetGroups; level 0 returns group names only,
            // in a single call without paging.
            int st = NetUserGetGroups(server, name, 0, out buf, MAX_PREFERRED_LENGTH, out cnt, out total);
            // Any isNotFound status ends the call quietly with an empty list.
            if (isNotFound(st)) return rows;
            if (st != NERR_Success) throw new Win32Exception(st);
            foreach (NAME_INFO_0 gi in toArray<NAME_INFO_0>(buf, cnt))
            {
                // グローバルグループはユーザと同じドメインにある
                string[] g = cnvName2DAcInfo(server, domain + "\\" + gi.name);
                // The found group fills the group columns, and the queried account fills the
                // member columns.
                rows.Add(new string[] { g[0], g[1], accountExp, accountSID });
            }
            return rows;
        }

        //*****************************************************
        // _NetUserGetLocalGroups
        //*****************************************************
        // 直接所属するローカルグループのみ (入れ子は Members から subCalcBelongs が求める)
        public static ArrayList _NetUserGetLocalGroups(string server, string accountExp, string accountSID)
        {
            ArrayList rows = new ArrayList();
            string domain, sidType;
            string name = lookupSid(server, accountSID, out domain, out sidType);
            if (name == null) return rows;
            IntPtr buf;
            int cnt, total;
            int st = NetUserGetLocalGroups(server, domain.Length == 0 ? name : domain + "\\" + name, 0,
                        0, out buf, MAX_PREFERRED_LENGTH, out cnt, out total);
            if (isNotFound(st)) return rows;
            if (st != NERR_Success) throw new Win32Exception(st);
            foreach (NAME_INFO_0 gi in toArray<NAME_INFO_0>(buf, cnt))
            {
                // Local group names come back unqualified and are resolved on the same server.
                string[] g = cnvName2DAcInfo(server, gi.name);
                rows.Add(new string[] { g[0], g[1], accountExp, accountSID });
            }
            return rows;
        }

        //*****************************************************
        // _NetGroupGetUsers
        //*****************************************************
        // グループでなければ行なし
        public static ArrayList _NetGroupGetUsers(string server, string accountExp, string accountSID)
        {
            ArrayList rows = new ArrayList();
            string domain, sidType;
            string name = lookupSid(server, accountSID, out domain, out sidType);
            if (name == null) return rows;
            // Paged with an IntPtr resume handle until the status is no longer ERROR_MORE_DATA.
            IntPtr resume = IntPtr.Zero;
            int st;
            do
            {
                IntPtr buf;
                int cnt, total;
                st = NetGroupGetUsers(server, name, 0, out buf, MAX_PREFERRED_LENGTH, out cnt, out total, ref resume);
                // A not-found status on any page returns the rows gathered up to that point.
                if (isNotFound(st)) return rows;
                if (st != NERR_Success && st != ERROR_MORE_DATA) throw new Win32Exception(st);
                foreach (NAME_INFO_0 ui in toArray<NAME_INFO_0>(buf, cnt))
                {
                    // Each member name is prefixed with the group's domain before it is resolved,
                    // and a member that fails to resolve throws.
                    string[] m = cnvName2DAcInfo(server, domain + "\\" + ui.name);
                    rows.Add(new string[] { accountExp, accountSID, m[0], m[1] });
                }
            } while (st == ERROR_MORE_DATA);
            return rows;
        }

        //*****************************************************
        // _NetLocalGroupGetMembers
        //*****************************************************
        // ローカルグループでなければ行なし
        public static ArrayList _NetLocalGroupGetMembers(string server, string accountExp, string accountSID)
        {
            ArrayList rows = new ArrayList();
            string sidType;
            // Only the bare account name is passed on to NetLocalGroupGetMembers; the domain is
            // not.
            string name = _LookupAccountSid(server, accountSID, out sidType);
            if (name == null) return rows;
            IntPtr resume = IntPtr.Zero;
            int st;
            do
            {
                IntPtr buf;
                int cnt, total;
                // Level 2 gives each member's SID pointer and its DOMAIN\name.
                st = NetLocalGroupGetMembers(server, name, 2, out buf, MAX_PREFERRED_LENGTH, out cnt, out total, ref resume);
                if (isNotFound(st)) return rows;
                if (st != NERR_Success && st != ERROR_MORE_DATA) throw new Win32Exception(st);
                // 構造体内の SID は buf 内を指すので、解放前に文字列化する
                int size = Marshal.SizeOf(typeof(LOCALGROUP_MEMBERS_INFO_2));
                // Records are read here instead of through toArray, because toArray would free buf
                // before sid2Str could read each member's SID.
                for (int i = 0; i < cnt; i++)
                {
                    LOCALGROUP_MEMBERS_INFO_2 mi = (LOCALGROUP_MEMBERS_INFO_2)Marshal.PtrToStructure(
                        new IntPtr(buf.ToInt64() + (long)i * size), typeof(LOCALGROUP_MEMBERS_INFO_2));
                    int sep = (mi.domainandname ?? "").IndexOf('\\');
                    rows.Add(new string[] { accountExp, accountSID, sep < 0 ? "" : mi.domainandname.Substring(0, sep), sid2Str(mi.sid) });
                }
                // The buffer is freed only after every SID on this page has been converted to
                // text.
                if (buf != IntPtr.Zero) NetApiBufferFree(buf);
            } while (st == ERROR_MORE_DATA);
            return rows;
        }

        //*****************************************************
        // _GetDomainGroupMembers
        //*****************************************************
        // ドメインアカウント (sids) の所属グループを LDAP の memberOf と primaryGroupID から取得
        // (プライマリグループ (ユーザは Domain Users) は memberOf に載らない)
        public static ArrayList _GetDomainGroupMembers(string dc, string baseDn, ArrayList sids)
        {
            ArrayList rows = new ArrayList();
            // Each group DN is looked up at most once across all accounts, because later rows
            // reuse the cached {GroupExp, GroupSID}.
            Hashtable groups = new Hashtable();     // グループ DN -> {GroupExp, GroupSID}
            using (DirectoryEntry root = new DirectoryEntry("LDAP://" + dc + "/" + baseDn))
            {
                foreach (string sid in sids)
                {
                    string memberExp = null;
                    // The string SID is matched directly against objectSid, and only the two
                    // attributes the rows need are loaded.
                    using (DirectorySearcher ds = new DirectorySearcher(root, "(objectSid=" + sid + ")", new string[] { "memberOf", "primaryGroupID" }))
                    {
                        SearchResult sr = ds.FindOne();
                        // A SID not found under baseDn produces no rows.
                        if (sr == null) continue;
                        if (sr.Properties["primaryGroupID"].Count > 0)
                        {
                            // プライマリグループの SID は自分の SID の末尾 (RID) を primaryGroupID に替えたもの
                            string gsid = sid.Substring(0, sid.LastIndexOf('-') + 1) + sr.Properties["primaryGroupID"][0];
                            // For example, S-1-5-21-1-2-3-1105 with primaryGroupID 600 gives
                            // S-1-5-21-1-2-3-600. memberExp is computed here once and reused for
                            // the memberOf rows.
                            memberExp = cnvSid2DAcInfo(dc, sid)[0];
                            rows.Add(new string[] { cnvSid2DAcInfo(dc, gsid)[0], gsid, memberExp, sid });
                        }
                        // Each memberOf DN adds one row; when a primary-group row exists, it comes
                        // first.
                        foreach (string dn in sr.Properties["memberOf"])
                        {
                            string[] g = (string[])groups[dn];
                            if (g == null)
                            {
                                // Slashes inside the DN are escaped because the ADsPath uses / as
                                // its separator.
                                using (DirectoryEntry ge = new DirectoryEntry("LDAP://" + dc + "/" + dn.Replace("/", "\\/")))
                                {
                                    // objectSid is read as a binary SID and converted to its
                                    // string form.
                                    string gsid = new SecurityIdentifier((byte[])ge.Properties["objectSid"].Value, 0).Value;
                                    g = new string[] { cnvSid2DAcInfo(dc, gsid)[0], gsid };
                                }
                                groups[dn] = g;
                            }
                            // memberExp is resolved only once per account, even when there was no
                            // primary-group row.
                            if (memberExp == null) memberExp = cnvSid2DAcInfo(dc, sid)[0];
                            rows.Add(new string[] { g[0], g[1], memberExp, sid });
                        }
                    }
                }
            }
            return rows;
        }

        //*****************************************************
        // cnvSid2DAcInfo
        //*****************************************************
        // {AccountExp, AccountSID, AccountName}。解決できない SID は {"", sid, ""}
        public static string[] cnvSid2DAcInfo(string server, string sid)
        {
            string domain;
            string sidType;
            string name = lookupSid(server, sid, out domain, out sidType);
            // A null sid becomes an empty AccountSID in the fallback triple.
            return (name == null) ? new string[] { "", sid ?? "", "" } : new string[] { domain, sid, name };
        }

        //*****************************************************
        // _LookupAccountSid
        //*****************************************************
        // アカウント名 (解決できなければ null) と SID_NAME_USE の名前
        public static string _LookupAccountSid(string server, string sid, out string sidType)
        {
            string domain;
            return lookupSid(server, sid, out domain, out sidType);
        }

        /// <summary>
        /// Returns null for a null or empty string, an unparsable SID or a failed lookup; in those
        /// cases domain and sidType stay empty.
        /// </summary>
        private static string lookupSid(string server, string sid, out string domain, out string sidType)
        {
            domain = "";
            sidType = "";
            IntPtr psid;
            // psid is allocated by ConvertStringSidToSid and released with LocalFree in the
            // finally block.
            if (string.IsNullOrEmpty(sid) || !ConvertStringSidToSid(sid, out psid)) return null;
            try
            {
                StringBuilder name = new StringBuilder(256), dom = new StringBuilder(256);
                // Both buffers hold 256 characters; a name or domain longer than that makes
                // LookupAccountSid fail, and the result is null.
                int cchName = name.Capacity, cchDom = dom.Capacity;
                SID_NAME_USE use;
                if (!LookupAccountSid(server, psid, name, ref cchName, dom, ref cchDom, out use)) return null;
                domain = dom.ToString();
                sidType = use.ToString();
                return name.ToString();
            }
            finally
            {
                LocalFree(psid);
            }
        }

        // 名前 -> {AccountExp, AccountSID, AccountName}。サーバが解決できなければ例外
        private static string[] cnvName2DAcInfo(string server, string accountName)
        {
            IntPtr psid = Marshal.AllocHGlobal(68);     // SECURITY_MAX_SID_SIZE
            try
            {
                // cbSid must equal the allocated size so the API knows how many bytes it may
                // write.
                int cbSid = 68;
                StringBuilder dom = new StringBuilder(256);
                int cchDom = dom.Capacity;
                SID_NAME_USE use;
                // Any lookup failure, an unknown name included, throws with the last Win32 error.
                if (!LookupAccountName(server, accountName, psid, ref cbSid, dom, ref cchDom, out use))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
                int sep = accountName.IndexOf('\\');
                return new string[] { dom.ToString(), sid2Str(psid), sep < 0 ? accountName : accountName.Substring(sep + 1) };
            }
            finally
            {
                Marshal.FreeHGlobal(psid);
            }
        }

        //*****************************************************
        // 共通
        //*****************************************************
        private static string sid2Str(IntPtr psid)
        {
            // The string buffer is allocated by ConvertSidToStringSid and must be freed with
            // LocalFree after it is copied.
            IntPtr pstr;
            if (!ConvertSidToStringSid(psid, out pstr)) throw new Win32Exception(Marshal.GetLastWin32Error());
            string s = Marshal.PtrToStringUni(pstr);
            LocalFree(pstr);
            return s;
        }

        /// <summary>
        /// The statuses that the membership functions treat as an empty result instead of an error.
        /// </summary>
        private static bool isNotFound(int st)
        {
            return (st == NERR_UserNotFound || st == NERR_GroupNotFound || st == ERROR_NO_SUCH_ALIAS
                    || st == ERROR_NO_SUCH_USER || st == ERROR_NONE_MAPPED);
        }

        // Net* が返したバッファを構造体配列にして解放する
        private static T[] toArray<T>(IntPtr buf, int count)
        {
            // Reads count fixed-size records at consecutive offsets; for example, record 2 of a
            // 16-byte struct starts at buf+32. PtrToStructure copies string fields into managed
            // strings before the buffer is freed, and a zero buf is never freed.
            T[] arr = new T[count];
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
            {
                arr[i] = (T)Marshal.PtrToStructure(new IntPtr(buf.ToInt64() + (long)i * size), typeof(T));
            }
            if (buf != IntPtr.Zero) NetApiBufferFree(buf);
            return arr;
        }
    }
}
