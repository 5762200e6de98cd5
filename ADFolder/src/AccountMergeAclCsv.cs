using static ADFolder.ADFolderStore;

namespace ADFolder
{
	/// <summary>
	/// CSV export of one account's merged access; the recursion flag is never set here, so it stays
	/// false.
	/// </summary>
	internal class AccountMergeAclCsv : CsvViewBase
	{
		public AccountMergeAclCsv(string sAccountPath, bool bExpand, bool bCompax)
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
						return "\"アカウント\",\"名称\",\"フォルダ所属\",\"共有所属\",\"フォルダ\",\"拒否\",\"権限\",\"補足\"";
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
				return StoreDataCsv.AccountMergeAclCsv(ref this._sPath, this._bExpand, this._bCompax, this._bRcc);
			}
		}
	}
}
