/*
 * Exports an account's folder permissions to CSV. The header picks one of three column sets from
 * the expand and compact flags, and outCsv in the base class runs the query text that StoreDataCsv
 * builds from the path and flags.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class AccountFolderAclCsv : CsvViewBase
	{
		public AccountFolderAclCsv(string sAccountPath, bool bExpand, bool bCompax)
			: base(sAccountPath, bExpand, bCompax)
		{
		}
		public override string sHeader
		{
			get
			{
				if (_bExpand)
				{
					if (_bCompax)
					{
						return "\"アカウント\",\"名称\",\"フォルダ\",\"権限\"";
					}
					else
					{
						return "\"アカウント\",\"名称\",\"所属\",\"フォルダ\",\"拒否\",\"権限\",\"補足\"";
					}
				}
				else
				{
					return "\"アカウント\",\"名称\",\"フォルダ\",\"拒否\",\"権限\",\"補足\"";
				}
			}
		}
		public override string sSql
		{
			get
			{
				// _sPath goes by ref, so the store call can change the path that outCsv later
				// binds as query parameters.
				return StoreDataCsv.AccountFolderAclCsv(ref this._sPath, this._bExpand, this._bCompax, this._bRcc);
			}
		}
	}
}
