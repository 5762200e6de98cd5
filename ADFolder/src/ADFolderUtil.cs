/*
 * Turns raw account, ACL and licence-file values read from the data store into display text, and
 * holds the fixed messages and type names that text is built from. Account captions and icon keys
 * are built from domain type, account class, user flags and expiry date. The single cached domain
 * name is read lazily from the Accounts table by sDomainName and cleared by inits. ACE type,
 * access mask and ACE flags are each mapped to text, and cnvAclCacls joins the three. The licence
 * part splits a colon-separated value, compares it with check strings that cnvChkStr and newRegStr
 * derive from dates, and maps the result to a status that cvsFormHeader appends to a title.
 */
using System;
using System.Data.Common;
using System.Text;
using System.Globalization;


namespace ADFolder
{
    public class ADFolderUtil
    {
        /// <summary>
        /// These are compared with case-sensitive Equals in cnvAccountIconName, so stored
        /// DomainType and account class values must match them exactly; the two domain-type strings
        /// also become the start of the icon key.
        /// </summary>
        public const string CGS_DOMAIN_TYPE_LOCAL = "Local";
        public const string CGS_DOMAIN_TYPE_DOMAIN = "Domain";
        public const string CGS_SID_TYPE_USER = "User";
        public const string CGS_SID_TYPE_GROUP = "Group";
        /// <summary>
        /// In cnvAccountIconName local groups get the same Group suffix as domain groups, and the
        /// well-known and unknown classes both map to System.
        /// </summary>
        public const string CGS_SID_TYPE_ALIAS = "LocalGroup";
        public const string CGS_SID_TYPE_WELLKNOWNGROUP = "WellKnown";
        public const string CGS_SID_TYPE_UNKNOWNGROUP = "UnKnown";

        public const string CGS_TREE_NODATA = " データがありません ";
        public const string CGS_TREE_DUMMYCHILD = " dummy ";
        public const string CGS_LIST_NOLIMIT = "無制限";

        public const string CGS_ADFolderURL = "http://www.vendor.example/products/ad-folder/";
        
        // Exception
        public const string CGS_ExceptionMsgNoFile = "データファイルが参照できません。";
        public const string CGS_ExceptionMsgCantView = "データファイルが参照できません。";

        //cgimp
        public const string CGS_Message001 = "Eデータが参照できませんでした。";                   // get file
        
        public const string CGS_Message010 = "ICSVを保存しました。";                               // save complete
        public const string CGS_Message011 = "ECSVが出力できませんでした。";                       // save error : csv
        public const string CGS_Message012 = "ECSVが出力できませんでした。";                       // save error :file open
        public const string CGS_Message019 = "Q終了します。よろしいですか？";                      // any time while saving

        public const string CGS_Message100 = "I設定を保存しました。";                              // config save complate
        public const string CGS_Message101 = "W探索パスを1個以上設定してください。";               // config failed
        public const string CGS_Message102 = "W保存先フォルダを入力してください。";                 // config -no folder
        public const string CGS_Message103 = "E保存先フォルダが存在しません。";                     // config error :folder define
        public const string CGS_Message111 = "W探索パスを入力してください。";                       // config --nullss
        /// <summary>
        /// The doubled backslashes in the literal leave a single-backslash \\server\share pattern
        /// in the shown text.
        /// </summary>
        public const string CGS_Message112 = "W\\\\server\\share 形式で入力してください。";         // config --unsuitx format
        public const string CGS_Message120 = "Q処理には定義により数十分以上の時間がかかる場合があります。\n本当に実行しますか？";                   // confirm start get 
        public const string CGS_Message130 = "Iデータ取得が終了しました。\n";                        // get complete
        /// <summary>
        /// Formatting this needs two arguments: {0} takes the exit code and {1} the detail text
        /// placed on the line after it.
        /// </summary>
        public const string CGS_Message131 = "E正しく処理できませんでした。\n\n[ExitCode {0}]\n{1}"; // get error

        //cgdmpsi
        public const string CGS_Message201 = "W数値で入力してください。";                   //ccf regist error (not number)

        //cgdmpregist
        public const string CGS_Message300 = "I登録しました。";
        public const string CGS_Message301 = "E登録できません。";

        /// <summary>
        /// A null value means the domain name has not been loaded yet; an empty string means it was
        /// loaded and no Domain account was found.
        /// </summary>
        private static string _sDomainName;
        
        /// <summary>
        /// A private constructor blocks instances, so every member is reached through the class.
        /// </summary>
        private ADFolderUtil()
        {
        }

        /// <summary>
        /// Clearing the cache makes the next read of sDomainName query the database again; the
        /// method returns true in every case.
        /// </summary>
        public static Boolean inits()
        {
            // 保持しているデータを破棄し、次の参照で現在のデータを読み直す
            _sDomainName = null;
            return true;
        }

        /// <summary>
        /// The path is expected to start with \\server\share: "\\srv\share\dir" splits into "", "",
        /// "srv", "share" and "dir", and the result is rebuilt from parts 2 and 3 as "\\srv\share".
        /// Null or empty input is returned as it is.
        /// </summary>
        public static string cnvSharePath(string sFolderPath)
        {
            if (string.IsNullOrEmpty(sFolderPath))
            {
                return sFolderPath;
            }
            string[] values = sFolderPath.Split('\\');
            return string.Format(CultureInfo.CurrentCulture, @"\\{0}\{1}", values[2], values[3]);
        }

        public static string cnvAccountFullCaption(string sAccountDomain, string sAccountExp, string sAccountSID, string sAccountName, string sFullName)
        {
            // The account's own domain is prefixed in parentheses only when it is set, a domain
            // name is cached, and neither the cached name nor the account domain equals
            // sAccountExp. For example, domain "SRV1", expression "Users" and cached "CORP" give
            // "(SRV1)Users". Reading sDomainName here can start the database lookup.
            if (!string.IsNullOrEmpty(sAccountDomain) && !string.IsNullOrEmpty(sDomainName) && !sDomainName.Equals(sAccountExp)
                && !sAccountDomain.Equals(sAccountExp))
            {
                sAccountExp = string.Format("({0}){1}", sAccountDomain, sAccountExp);
            }
            // If the full name is missing or equals the account name, only "expression\name" is
            // returned. Otherwise the full name is added in brackets, as in "(SRV1)Users\bob [Bob
            // Smith]". When the account name is empty, the SID takes its place.
            if (string.IsNullOrEmpty(sFullName) || sAccountName.Equals(sFullName))
            {
                return string.Format(CultureInfo.CurrentCulture, @"{0}\{1}", sAccountExp, !string.IsNullOrEmpty(sAccountName) ? sAccountName : sAccountSID);
            }
            return string.Format(CultureInfo.CurrentCulture, @"{0}\{1} [{2}]", sAccountExp, !string.IsNullOrEmpty(sAccountName) ? sAccountName : sAccountSID, sFullName);
        }

        /// <summary>
        /// The key is a domain prefix, then a state for users only, then a class suffix. For
        /// example, Domain + User with flags "514" gives "DomainDisableUser", and Local +
        /// LocalGroup gives "LocalGroup". An unmatched domain type gives no prefix, and an
        /// unmatched class gives the prefix alone.
        /// </summary>
        public static string cnvAccountIconName(string sDomainType, string sAccountClass, string sUserFlags, string sExpireDate)
        {
            string sAccount = "";

            // An empty domain type returns "LocalSystem" at once, whatever the account class is.
            if (string.IsNullOrEmpty(sDomainType))
            {
                sAccount = "LocalSystem";
            }
            else
            {
                if (CGS_DOMAIN_TYPE_LOCAL.Equals(sDomainType))
                {
                    sAccount = CGS_DOMAIN_TYPE_LOCAL;
                }
                else if (CGS_DOMAIN_TYPE_DOMAIN.Equals(sDomainType))
                {
                    sAccount = CGS_DOMAIN_TYPE_DOMAIN;
                }
                if (CGS_SID_TYPE_USER.Equals(sAccountClass))
                {
                    //先に終了判定
                    if (string.IsNullOrEmpty(sUserFlags))
                    {
                        sAccount = sAccount + "Normal";
                    }
                    else
                        if (0 != ((long.Parse(sUserFlags, CultureInfo.CurrentCulture)) & 2))     // ACCOUNTDISABLE
                    {
                        sAccount = sAccount + "Disable";
                    }
                    else
                        if (string.IsNullOrEmpty(sExpireDate))
                    {
                        sAccount = sAccount + "Normal";
                    }
                    else
                        if (DateTime.Parse(sExpireDate, CultureInfo.CurrentCulture) == DateTime.Parse("1601/01/01 9:00:00", CultureInfo.CurrentCulture))
                    {
                        sAccount = sAccount + "Normal";
                    }
                    else
                        if (DateTime.Parse(sExpireDate, CultureInfo.CurrentCulture) == DateTime.Parse("1970/01/01", CultureInfo.CurrentCulture))
                    {
                        sAccount = sAccount + "Normal";
                    }
                    else
                        if (DateTime.Parse(sExpireDate, CultureInfo.CurrentCulture) < DateTime.Now)
                    {
                        sAccount = sAccount + "Expire";
                    }
                    else
                    {
                        sAccount = sAccount + "Normal";
                    }
                    
                    // Every user key ends in User after its state, for example "LocalExpireUser"
                    // or "DomainNormalUser".
                    sAccount = sAccount + CGS_SID_TYPE_USER;
                }
                else
                    if (CGS_SID_TYPE_GROUP.Equals(sAccountClass))
                    {
                        sAccount = sAccount + CGS_SID_TYPE_GROUP;
                    }
                    else
                        if (CGS_SID_TYPE_ALIAS.Equals(sAccountClass))
                        {
                            sAccount = sAccount + CGS_SID_TYPE_GROUP;
                        }
                        else
                            if (CGS_SID_TYPE_WELLKNOWNGROUP.Equals(sAccountClass))
                            {
                                sAccount = sAccount + "System";
                            }
                            else
                                if (CGS_SID_TYPE_UNKNOWNGROUP.Equals(sAccountClass))
                                {
                                    sAccount = sAccount + "System";
                                }                
            }
            return sAccount;
        }

        /// <summary>
        /// The three parts are joined with no separator. For example, ("0", "2032127", "3") gives
        /// "" + "フルコントロール" + " このフォルダ サブフォルダ ファイル".
        /// </summary>
        public static string cnvAclCacls(string sAceType, string sAccessMask, string sAceFlags)
        {
            string sCacls = "";

            sCacls = sCacls + cnvSubAclCaclsType(sAceType);
            sCacls = sCacls + cnvSubAclCaclsMask(sAccessMask);
            sCacls = sCacls + cnvSubAclCaclsFlags(sAceFlags);
   
            return sCacls;
        }

        public static string cnvSubAclCaclsType(string sAceType)
        {
            // The type must be a non-negative integer string, because ulong.Parse throws
            // otherwise. Only types 0 and 1 have text, and any other value shows "(???)".
            ulong ulAceType = ulong.Parse(sAceType);

            switch (ulAceType)
            {
                case 0:     // ACCESS_ALLOWED_ACE_TYPE
                    return "";
                case 1:     // ACCESS_DENIED_ACE_TYPE
                    return "(拒否)";
                default:
                    return "(???)";
            }
        }

        public static string cnvSubAclCaclsMask(string sAccessMask)
        {
            ulong ulAccessMask = ulong.Parse(sAccessMask);

            // The whole mask is matched exactly, not bit by bit, so a combination that is not
            // listed falls to the default case. Most named cases come in pairs that differ by
            // 1048576, the Synchronize bit; for example, 1245631 - 197055 = 1048576.
            switch (ulAccessMask)
            {
                case 2032127:               // FullControl
                    return "フルコントロール";
                case 197055:                // Modify
                case 1245631:               // Modify + Synchronize
                    return "変更";
                case 131241:                // ReadAndExecute
                case 1179817:               // ReadAndExecute + Synchronize
                    return "読み取りと実行";
                case 131209:                // Read
                case 1179785:               // Read + Synchronize
                    return "読み取り";
                case 1180095:               // Read + Write + Execute + Synchronize
                    return "読み取り、書き込みと実行";
                case 278:                   // Write
                case 1048854:               // Write + Synchronize
                    return "書き込み";
                case 1048576:               // Synchronize
                    return "Synchronize";
                case 8:                     // ReadExtendedAttributes
                case 1048584:
                    return "ReadExtendedAttributes";
                case 2:                     // CreateFiles
                case 1048578:
                    return "CreateFiles";
                case 16:                    // WriteExtendedAttributes
                case 1048592:
                    return "WriteExtendedAttributes";
                case 4:                     // AppendData
                case 1048580:
                    return "AppendData";
                case 1:                     // ReadData
                case 1048577:
                    return "ReadData";
                case 32:                    // ExecuteFile
                case 1048608:
                    return "ExecuteFile";
                case 256:                   // WriteAttributes
                case 1048832:
                    return "WriteAttributes";
                case 128:                   // ReadAttributes
                case 1048704:
                    return "ReadAttributes";
                
                case 262144:                // ChangePermissions
                case 1310720:
                    return "ChangePermissions";
                case 524288:                // TakeOwnership
                case 1572864:
                    return "TakeOwnership";
                case 131072:                // ReadPermissions
                case 1179648:
                    return "ReadPermissions";
                case 65536:                 // Delete
                case 1114112:
                    return "Delete";
                case 64:                    // DeleteSubdirectoriesAndFiles
                case 1048640:
                    return "DeleteSubdirectoriesAndFiles";
                case 0:
                    return "なし";
                default:
                    // X6 writes the mask in upper-case hex padded to at least six digits, so 3
                    // becomes "特殊(&H000003)".
                    return string.Format("特殊(&H{0:X6})", ulAccessMask);
            }
        }

        /// <summary>
        /// Each label is added with a leading space, so any non-empty result starts with a space.
        /// For example, 27 (16+8+2+1) gives " (継承) サブフォルダ ファイル".
        /// </summary>
        public static string cnvSubAclCaclsFlags(string sAceFlags)
        {
            // 継承	  : 0x10
            // このフォルダ 		-- 8     
            // サブフォルダ 		-- 1
            // ファイル 			-- 2
            ulong ulAceFlags = ulong.Parse(sAceFlags);
            string sCaclsFlags ="";

            if (0 != (16 & ulAceFlags))
            {
                sCaclsFlags = sCaclsFlags + " (継承)";
            }
            // This test is inverted: the this-folder label is added when bit 8 is clear, so 0
            // gives " このフォルダ" alone.
            if (0 == (8 & ulAceFlags))
            {
                sCaclsFlags = sCaclsFlags + " このフォルダ";
            }
            if (0 != (1 & ulAceFlags))
            {
                sCaclsFlags = sCaclsFlags + " サブフォルダ";
            }
            if (0 != (2 & ulAceFlags))
            {
                sCaclsFlags = sCaclsFlags + " ファイル";
            }
            if (0 != (4 & ulAceFlags))
            {
                sCaclsFlags = sCaclsFlags + " (終端)";
            }

            return sCaclsFlags;
        }
    
        /// <summary>
        /// Complex ACL values use the same exact-match mask table as ordinary ACEs.
        /// </summary>
        public static string cnvComplexAcls(string sComplexAcls)
        {
            return cnvSubAclCaclsMask(sComplexAcls);
        }
 
        /// <summary>
        /// The name is loaded once on first read and then served from _sDomainName until inits
        /// clears it.
        /// </summary>
        public static string sDomainName 
        {
            get
            {
                if (_sDomainName == null)
                {
                    DbProviderFactory factory = DbProviderFactories.GetFactory(ADFolderStore.providerInvariantName);
                    using (DbConnection aConnection = factory.CreateConnection())
                    {
                        aConnection.ConnectionString = ADFolderStore.ConnectionString;
                        // Open is outside the try block, so connection failures reach the caller,
                        // while query failures are swallowed below.
                        aConnection.Open();
                        DbCommand aCommand = aConnection.CreateCommand();
                        // ExecuteScalar returns only the first column of the first row, so if
                        // several domains exist, only one of them is cached.
                        aCommand.CommandText = "SELECT Distinct AccountDomain FROM Accounts WHERE (DomainType = 'Domain')";
                        try
                        {
                            // A query that throws leaves the field null, so the next read tries
                            // the query again; no rows gives null, which is stored as "" so that
                            // later reads do not query.
                            _sDomainName = (String)aCommand.ExecuteScalar();
                            if (_sDomainName == null)
                            {
                                _sDomainName = "";
                            }
                        }
                        catch
                        {
                        }
                        finally
                        {
                            aCommand.Dispose();
                            aCommand = null;
                        }
                    }
                }
                return _sDomainName;
            }
        }
        
        // Lisence Check
        public enum LisenceStatusEnum
        {
            /// <summary>
            /// Failed states are negative, undefined is zero and valid states are positive.
            /// </summary>
            IREGAL = -2,
            EXPIRE = -1,
            UNDEF = 0,
            TRIAL = 1,
            PERMIT = 2
        }

        // Form HeaderFormat
        public static string cvsFormHeader (string screenName, LisenceStatusEnum iCheckVal)
        {
            // A value outside the five named members matches no case and returns an empty title.
            string sformName = "";
            switch ((ADFolderUtil.LisenceStatusEnum)iCheckVal)
            {
                case LisenceStatusEnum.IREGAL:
                    sformName = screenName + "（試用期限切れ！）";
                    break;
                case LisenceStatusEnum.EXPIRE:
                    sformName = screenName + "（試用期限切れ）";
                    break;
                case LisenceStatusEnum.UNDEF:
                    sformName = screenName + "（試用中！）";
                    break;
                case LisenceStatusEnum.TRIAL:
                    sformName = screenName + "（試用中）";
                    break;
                case LisenceStatusEnum.PERMIT:
                    // A permitted licence shows the bare screen name, and a null name becomes "".
                    sformName = screenName ?? "";
                    break;
            }

            return sformName;
        }

        // file Value Check
        public static LisenceStatusEnum checkFileVal(string sCheckVal)
        {
           // The value needs at least three colon-separated fields: a kind, a date or other field,
           // and a check string.
           string[] a2w = sCheckVal.Split(':');

             if ("Regist".Equals( a2w[0]))
            {
                // A registration is accepted if its third field equals the code produced for any
                // of pattern indexes 0 to 9.
                for (int i = 0; i < 10; i++)
                {
                    if (newRegStr(i) .Equals (a2w[2]))
                    {
                        return LisenceStatusEnum.PERMIT;    //　日本語処理で直値
                    }
                }
                return LisenceStatusEnum.IREGAL;
            }
            else
             if ("Date".Equals(a2w[0]))
             {
                 // A "0" date field is still parsed as a date by cnvChkStr before the zero test,
                 // so that field must be parseable in the current culture.
                 if ( "0".Equals(cnvChkStr(a2w[1])) && "0".Equals(a2w[2]))
                 {
                     return LisenceStatusEnum.UNDEF;         //　日本語処理で直値
                 }
                 // Expiry is checked before the check string, so a past date gives EXPIRE even
                 // when the check string does not match.
                 if (DateTime.Parse(a2w[1], CultureInfo.CurrentCulture) < DateTime.Now)
                 {
                     return LisenceStatusEnum.EXPIRE;                                 //　日本語処理で直値
                 }
                 // A trial is valid only when the third field equals the check value derived from
                 // the date in the second field, which is the form cnvNewChkStr writes.
                 if (a2w[2].Equals(cnvChkStr(a2w[1])) )
                 {
                     return LisenceStatusEnum.TRIAL;         //　日本語処理で直値
                 }
                 else
                 {
                     return LisenceStatusEnum.IREGAL;    //　日本語処理で直値
                 }
             }
             else
             {
                 return LisenceStatusEnum.IREGAL;    //　日本語処理で直値
             }
        }

        /*-----------------------------------------------------------------*/
        // 文字列日付を比較用数値データに変換する
        /*-----------------------------------------------------------------*/

        public static string cnvChkStr(string sDate)
        {
            string sDate_res;

            // The result is the day difference from the base date times 1440 minutes, written in
            // octal. Math.Abs makes dates the same number of days before or after the base give
            // equal results.
            TimeSpan dateCal = (DateTime.Parse(sDate, CultureInfo.CurrentCulture) - DateTime.Parse("2008/8/1", CultureInfo.CurrentCulture));      // 基準値
            sDate_res = Convert.ToString(Math.Abs(dateCal.Days * 24 * 60), 8);                                                                  // 日数＊24*60を８進数に変換

            // The octal digits are reversed and read back as a decimal number, then reduced modulo
            // 8191. For example, one day gives 1440, octal "2640", reversed "0462", read as 462,
            // and 462 % 8191 = 462.
            return (((long.Parse(reverse(sDate_res), CultureInfo.CurrentCulture)) % 8191).ToString(CultureInfo.CurrentCulture));                 // ８１９１ = mod8^4-1
        }
        /*-----------------------------------------------------------------*/
        // 文字列日付を比較用数値データに変換する --30日追加版
        /*-----------------------------------------------------------------*/
        public static String cnvNewChkStr(string sDate)
        {
            string sDateRes;
            DateTime dateDateRes;

            dateDateRes = DateTime.Parse(sDate, CultureInfo.CurrentCulture);
            // The code adds 31 days. ToShortDateString uses the current culture, and checkFileVal
            // parses with it too, so the saved value must be read back under the same culture.
            sDateRes = dateDateRes.AddDays(31).ToShortDateString();

            return ("Date:" + sDateRes + ":" + cnvChkStr(sDateRes));
        }


        /*-----------------------------------------------------------------*/
        //   CDコード作成
        /*-----------------------------------------------------------------*/
        public static String newRegStr(long i1)
        {
            String opt = "";
            // The eight base values are recomputed on each call, and checkFileVal can call this up
            // to ten times for one check.
            String[] base1 = { cnvChkStr("2099/12/31"), cnvChkStr("1956/03/11"), cnvChkStr("2008/08/01"), cnvChkStr("1990/01/24"),
                               cnvChkStr("2000/01/01"), cnvChkStr("1959/12/16"), cnvChkStr("1997/09/20"), cnvChkStr("1990/10/01")};
            String[] ptrn = { "ABCDEFGH", "abcdefgh", "HGFEDCBA", "hgfedcba", "EfGhAbCd", "eFgHaBcD", 
                              "DhAeBfCg", "dHaEbFcG", "bfCGdhAE", "BFcgDHae"};
            char c;
            String p;

            // The index wraps modulo 10, so i1 = 12 uses the third pattern, "HGFEDCBA".
            p = ptrn[i1 % ptrn.Length];
    
            for (int i2 = 0; i2 < p.Length; i2++)
            {
                c = p[i2];
                if ('A' <= c && 'Z' >= c)
                {
                   // Pattern letters run only from A to H, so the modulo 8 never wraps. An
                   // upper-case letter appends its base value as it is, and any other character
                   // appends it reversed, so "abcdefgh" gives the "ABCDEFGH" pieces each reversed.
                   opt += base1[(c - 'A') % base1.Length];
                }
                else
                {
                   opt += reverse(base1[(c - 'a') % base1.Length]);
                }
            }
            return opt;
        }

        // 文字反転
        public static String reverse(String s)
        {
            // Inserting each character at the front reverses the string, so "abc" gives "cba" and
            // an empty string stays empty.
            StringBuilder isb = new StringBuilder();
            
            foreach (char c in s) 
            {
                isb.Insert(0, c);
            }

            return isb.ToString();
        }
        
    }
}
