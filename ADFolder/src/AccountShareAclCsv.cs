/*
 * Exports an account's share permissions to CSV through the base outCsv, with a header chosen by
 * the expand and compact flags.
 */
using static ADFolder.ADFolderStore;

namespace ADFolder
{
	internal class AccountShareAclCsv : CsvViewBase
	{
		public AccountShareAclCsv(string sAccountPath, bool bExpand, bool bCompax)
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
						return "\"アカウント\",\"名称\",\"共有\",\"権限\"";
					}
					else
					{
						return "\"アカウント\",\"名称\",\"所属\",\"共有\",\"拒否\",\"権限\",\"補足\"";
					}
				}
				else
				{
					return "\"アカウント\",\"名称\",\"共有\",\"拒否\",\"権限\",\"補足\"";
				}
			}
		}
		public override string sSql
		{
			get
			{
				// _sPath goes by ref, so the store call can change the path that outCsv binds as
				// parameters.
				return StoreDataCsv.AccountShareAclCsv(ref this._sPath, this._bExpand, this._bCompax, this._bRcc);
			}
		}
	}
}
